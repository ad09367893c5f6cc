/*
 * Gates trace output with a TraceSwitch configured under the filter's name, which is also used as
 * the trace category.
 */
using System.Diagnostics;

namespace Torrimex.LoggingUtils
{
	public class TraceFilter
	{
		string _Name;
		TraceSwitch _Switch;

		public TraceFilter(string name, string description)
		{
			_Name = name;
			_Switch = new TraceSwitch(name, description);
		}

		public void WriteLine(TraceLevel level, string message)
		{
			// More severe levels have lower values, so an Error message passes whenever the switch
			// is set to Error or anything above it, such as Verbose.
			if(level <= _Switch.Level)
				Trace.WriteLine(message, _Name);
		}
	}
}
