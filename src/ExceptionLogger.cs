/*
 * Writes an exception as an Error-level trace line through a TraceFilter, prefixed with module and
 * method name.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Torrimex.LoggingUtils
{
	public static class ExceptionLogger
	{
		public static void HandleException(TraceFilter filter, string moduleName, MethodBase method, Exception e)
		{
			filter.WriteLine(TraceLevel.Error, moduleName + "." + method.Name + ": " + e);
		}
	}
}
