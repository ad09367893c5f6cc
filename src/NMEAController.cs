/*
 * Starts and stops the native NMEA module, and guards that with a lock and a running flag so that
 * repeated Start or Stop calls do nothing. Before it starts the module, it checks that the module
 * file exists. Exceptions are converted to a serializable form before they leave Start or Stop.
 * Disposal and the finalizer both route through Stop.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using Torrimex.LoggingUtils;
using Torrimex.RemotingCommon;
using Torrimex.InteropCommon;
using Torrimex.Cip.RemotingInterfaces;
using TraceFilter = Torrimex.LoggingUtils.TraceFilter;

namespace Torrimex.NMEA
{
	public class NMEAController : LiveForeverMarshalByRefObject, IController, IDisposable
	{
		internal static TraceFilter TraceFilter = new TraceFilter("NMEAController", "");
		const string ModuleName = "NMEAController";
		
		bool _IsRunning = false;
		object _StartupLock = new object();

		private bool disposed = false;

		public NMEAController(Form marshallingForm)
		{
			TraceFilter.WriteLine(TraceLevel.Info, "Instantiating NMEAController");
		}

		public void Start()
		{
			try
			{
				lock(_StartupLock)
				{
					// A second Start while running returns at once, so the native Start is called
					// only once per running period.
					if(_IsRunning == true)
						return;

					TraceFilter.WriteLine(TraceLevel.Info, "Starting NMEAController");
                    try
                    {
                        // If the file is missing, Start returns without throwing and _IsRunning
                        // stays false, so a later Start will try again.
                        if (!ModuleChecker.Exists(Torrimex.NMEA.NMEA.ModuleFileName))
                        {
                            TraceFilter.WriteLine(TraceLevel.Info, "nmea.dll was not found");
                            return;
                        }

                        if (!Torrimex.NMEA.NMEA.Start())
                            throw new Exception("Cannot start NMEAController");
                    }
                    catch (Exception)
                    {
                        TraceFilter.WriteLine(TraceLevel.Info, "Failed to start NMEAController");
						// The error is rethrown after tracing, so the outer catch still converts
						// it.
						throw;
                    }

					TraceFilter.WriteLine(TraceLevel.Info, "Started NMEAController");
					_IsRunning = true;
				}
			}
			catch(Exception e)
			{
				// Wraps the exception so that it can cross the remoting boundary.
				throw SerializableException.ConvertException(e);
			}
		}

		public void Stop()
		{
			try
			{
				lock(_StartupLock)
				{	
					// Stop before Start, or a second Stop, returns without calling the native
					// Stop.
					if(_IsRunning == false)
						return;

					TraceFilter.WriteLine(TraceLevel.Info, "Stopping NMEAController");
					Torrimex.NMEA.NMEA.Stop();
					TraceFilter.WriteLine(TraceLevel.Info, "Stopped NMEAController");

					_IsRunning = false;
				}
			}
			catch(Exception e)
			{
				throw SerializableException.ConvertException(e);
			}
		}

		public bool IsRunning
		{
			get
			{
				lock(_StartupLock)
				{
					return _IsRunning;
				}
			}
		}

		#region IDisposable

		~NMEAController()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
    
		private void Dispose(bool explicitDisposing)
		{
			if (!disposed)
			{
				// The flag is set before Stop, so a Dispose that repeats or fails never calls Stop
				// again.
				disposed = true;                
                try
                {
                    Stop();
                }
                catch(Exception e)
                {
                    // The error is only logged, so neither Dispose nor the finalizer throws.
                    ExceptionLogger.HandleException(TraceFilter, ModuleName, MethodBase.GetCurrentMethod(), e);                    
                }
			}
		}
		#endregion
	}
}
