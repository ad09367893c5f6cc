/*
 * Declares the native entry points of the module named by ModuleFileName. Callers start it, push
 * raw bytes with DataIn, stop it, and can register a callback that receives a pointer and a
 * length.
 */
using System;
using System.Runtime.InteropServices;

namespace Torrimex.NMEA
{
  public class NMEA
  {
    public const string ModuleFileName = "nmea.dll";
    [DllImport("nmea.dll", EntryPoint = "Start")]
    public static extern bool Start();

    [DllImport("nmea.dll", EntryPoint = "Stop")]
    public static extern void Stop();

    [DllImport("nmea.dll", EntryPoint = "DataIn")]
    public static extern void DataIn(byte[] data, int length);

    [DllImport("nmea.dll", EntryPoint = "RegisterDataCallback")]
	public static extern void RegisterDataCallback(DataCallbackProc dataCallback);

    /// <summary>
    /// Matches the callback signature that RegisterDataCallback expects: a pointer to native memory
    /// plus its length.
    /// </summary>
    public delegate void DataCallbackProc(IntPtr data, int length);
  }
}
