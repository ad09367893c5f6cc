/*
 * Checks whether a file exists in the application's base directory, not the current working
 * directory.
 */
using System;
using System.IO;

namespace Torrimex.InteropCommon
{
	public static class ModuleChecker
	{
		public static bool Exists(string fileName)
		{
			return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
		}
	}
}
