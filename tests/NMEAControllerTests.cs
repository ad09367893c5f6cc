/*
 * xUnit tests for NMEAController, which work against the real native module. They cover repeated
 * start and stop, a missing module file, failure when the native side is already started,
 * disposal, and reassembly of sentences split across input chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Torrimex.Cip.RemotingInterfaces;
using Torrimex.RemotingCommon;
using Xunit;

namespace Torrimex.NMEA.Tests
{
	public class NMEAControllerTests
	{
		/// <summary>
		/// xUnit creates a new class instance for each test, so every test starts with an unstarted
		/// controller.
		/// </summary>
		IController _Controller = new NMEAController(new Form());

		[Fact]
		public void StartAndStopRunTheModuleOnce()
		{
			// The doubled calls check that Start and Stop do nothing when the controller is
			// already in that state.
			_Controller.Start();
			_Controller.Start();
			Assert.True(_Controller.IsRunning);
			_Controller.Stop();
			_Controller.Stop();
			Assert.False(_Controller.IsRunning);
		}

		[Fact]
		public void StartWithoutTheModuleLeavesTheControllerStopped()
		{
			string module = NMEA.ModuleFileName;
			// Renaming the module makes it absent for a single Start, and restoring it shows that
			// a later Start still succeeds.
			File.Move(module, module + ".away");
			_Controller.Start();
			File.Move(module + ".away", module);
			Assert.False(_Controller.IsRunning);
			_Controller.Start();
			Assert.True(_Controller.IsRunning);
			_Controller.Stop();
		}

		[Fact]
		public void FailedNativeStartThrowsSerializableException()
		{
			// Starting the native side directly first makes the controller's own Start fail.
			NMEA.Start();
			Exception e = Record.Exception(() => _Controller.Start());
			NMEA.Stop();
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, Assert.IsType<SerializableException>(e));
			stream.Position = 0;
			// A round trip through BinaryFormatter proves the exception is serializable and keeps
			// the converted message.
			Assert.Equal("System.Exception: Cannot start NMEAController", ((Exception)new BinaryFormatter().Deserialize(stream)).Message);
			Assert.False(_Controller.IsRunning);
		}

		[Fact]
		public void DisposeStopsTheModule()
		{
			_Controller.Start();
			((IDisposable)_Controller).Dispose();
			((IDisposable)_Controller).Dispose();
			// The native Start can only succeed here if Dispose stopped the module. The second
			// Dispose must not throw.
			Assert.True(NMEA.Start());
			NMEA.Stop();
		}

		[Fact]
		public void ValidSentencesComeBackThroughTheCallback()
		{
			List<string> sentences = new List<string>();
			NMEA.DataCallbackProc callback = (data, length) => sentences.Add(Marshal.PtrToStringAnsi(data, length));
			NMEA.RegisterDataCallback(callback);
			_Controller.Start();
			// Sentences are split across chunks and end in \r\n, \n or \r. Only the GLL and VTG
			// sentences are expected back, without their line endings.
			foreach(string piece in new[] { "$GPGLL,1*4D\r\n$GPZ", "DA,2*57\n$GPVTG,", "3*4D\r" })
			{
				byte[] bytes = Encoding.ASCII.GetBytes(piece);
				NMEA.DataIn(bytes, bytes.Length);
			}
			_Controller.Stop();
			Assert.Equal(new[] { "$GPGLL,1*4D", "$GPVTG,3*4D" }, sentences);
			// Keeps the delegate alive until after Stop, so native calls never reach a collected
			// delegate.
			GC.KeepAlive(callback);
		}
	}
}
