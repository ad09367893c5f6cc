/*
 * Starts the NMEA controller and exits with 1 if it is not running, then feeds standard input to
 * the native module in 64-byte chunks until end of input, printing each string the callback
 * returns.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Torrimex.Cip.RemotingInterfaces;

namespace Torrimex.NMEA.Host
{
	static class Program
	{
		/// <summary>
		/// A static field keeps this delegate reachable for the whole run while native code may
		/// call it.
		/// </summary>
		static NMEA.DataCallbackProc _DataCallback = (data, length) => Console.WriteLine(Marshal.PtrToStringAnsi(data, length));

		static int Main()
		{
			IController host = new NMEAController(new Form());
			host.Start();
			Console.WriteLine("IsRunning: " + host.IsRunning);
			if(!host.IsRunning)
				return 1;

			NMEA.RegisterDataCallback(_DataCallback);
			Stream input = Console.OpenStandardInput();
			byte[] buffer = new byte[64];
			int length;
			// Read returns 0 at end of input. Only the bytes actually read are passed on.
			while((length = input.Read(buffer, 0, buffer.Length)) > 0)
				NMEA.DataIn(buffer, length);

			host.Stop();
			Console.WriteLine("IsRunning: " + host.IsRunning);
			((IDisposable)host).Dispose();
			return 0;
		}
	}
}
