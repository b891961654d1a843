using System;
using System.IO;
using System.Reflection;
using CABLib;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace ValraTix.Tests
{
	// The bus is the CAB stand-in that libole32.so hands out (LD_LIBRARY_PATH, README); the registry is a
	// throwaway one.
	public class ValraTixTests
	{
		private const string TUNER_KEY = @"SOFTWARE\Orb networks\Orb\OrbTVBuffer";
		private const string RECORDER_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Settings\RecorderSettings0";
		/// <summary>
		/// The third test moves ProgramData to the temp folder and restores it to this path
		/// afterwards, so the other tests keep reading the config placed beside the test binaries.
		/// </summary>
		private static readonly string ConfigFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProgramData");

		private int calls = 0;

		static ValraTixTests()
		{
			// The folder is named by a new GUID each time the class is first used, so registry
			// values written by earlier runs are not seen.
			string registry = Path.Combine(Path.GetTempPath(), "ValraTix.Tests." + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
			Environment.SetEnvironmentVariable("ProgramData", ConfigFolder);
		}

		// Sends a request to a satellite as another satellite does: through a CabInClass of its own.
		private static int request(string service, object inParams)
		{
			CabInClass sender = new CabInClass();
			object outParams = null;
			object retCode = null;
			sender.Request("ValraTix", service, inParams, ref outParams, CABFLAGS.CAB_NOFLAGS, ref retCode);
			// The bus sets RetCode to a boxed int, -1 when no handler answers, so the cast holds.
			return (int) retCode;
		}

		/// <summary>
		/// Console.Out is put back in finally, so a failing assertion inside the action doesn't
		/// leave later output going into the StringWriter.
		/// </summary>
		private static string consoleOf(MethodInvoker action)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void TuneRequestTunesTheBoxWithTheSettings()
		{
			int retCode = 0;
			CValraTix orb = null;
			string output = consoleOf(delegate
			{
				orb = new CValraTix();
				retCode = request("STBTuneToChannel", "42");
			});
			try
			{
				Assert.Equal(0, retCode);
				// These settings are the ones buildXml reads from the config under ConfigFolder;
				// see the third test.
				Assert.Contains("channel 42 (numdigits 4, useenter false, codeseturl codesets/stb-0735.xml)", output);
			}
			finally
			{
				orb.Dispose();
			}
		}

		[Fact]
		public void DispatchAnswersByServiceAndParameter()
		{
			CValraTix orb = new CValraTix();
			try
			{
				// -2 is the answer for a service the satellite doesn't offer and -1 for a channel
				// that isn't a number. The lower-case name still tunes, because handlers are
				// looked up by the lower-cased service name.
				Assert.Equal(-2, request("STBRecord", "42"));
				Assert.Equal(-1, request("STBTuneToChannel", "abc"));
				// The trailing space keeps "channel 7" from also matching a channel such as 70.
				Assert.Contains("channel 7 ", consoleOf(delegate { Assert.Equal(0, request("stbtunetochannel", "7")); }));
			}
			finally
			{
				orb.Dispose();
			}
		}

		[Fact]
		public void SettingsComeFromEhshellConfigElseFromTheRegistry()
		{
			Assert.Contains("<numdigits>4</numdigits>", new MCIR().buildXml());

			RegistryKey recorder = Registry.LocalMachine.CreateSubKey(RECORDER_KEY);
			recorder.SetValue("cDigits", 3);
			recorder.SetValue("fEnter", 1);
			recorder.SetValue("fHasSTBRemote", 1);
			recorder.SetValue("strCodesetSTB", "codesets/stb-0420.xml");
			recorder.Close();
			// With ProgramData moved to the temp folder, buildXml falls back to RecorderSettings0:
			// cDigits 3 gives numdigits 3 and fEnter 1 gives useenter true.
			Environment.SetEnvironmentVariable("ProgramData", Path.GetTempPath());
			try
			{
				string xml = new MCIR().buildXml();
				Assert.Contains("<numdigits>3</numdigits>", xml);
				Assert.Contains("<useenter>true</useenter>", xml);
				Assert.Contains("<codeseturl>codesets/stb-0420.xml</codeseturl>", xml);
			}
			finally
			{
				Environment.SetEnvironmentVariable("ProgramData", ConfigFolder);
			}
		}

		/// <summary>
		/// This matches the ServiceRequested handler shape. Setting retCode to 0 lets the bus
		/// answer tell whether any handler ran.
		/// </summary>
		private void counted(string source, string service, object inParams, ref object outParams, ref int retCode)
		{
			calls++;
			retCode = 0;
		}

		// How many handlers a request reaches, and what the bus answers.
		private int countCalls(out int retCode)
		{
			calls = 0;
			retCode = request("STBTuneToChannel", "1");
			return calls;
		}

		[Fact]
		public void EventProviderAdvisesEachHandlerAndReleasesTheConnectionPoint()
		{
			CabInClass cab = new CabInClass();
			object services = null;
			object retCode = null;
			cab.CreateServices(ref services, 0);
			// Registering under "ValraTix" makes request() reach this CabInClass's sinks, with no
			// CValraTix involved.
			cab.Register("", "ValraTix", ref services, ref retCode);
			_ICabInEvents_EventProvider events = new _ICabInEvents_EventProvider(cab);
			_ICabInEvents_ServiceRequestedEventHandler handler = new _ICabInEvents_ServiceRequestedEventHandler(counted);
			int answer;

			// Adding the same delegate twice advises two sinks, so one request counts 2. Each
			// remove drops one, and with none left the bus answers -1. Dispose drops every sink
			// still advised.
			events.add_ServiceRequested(handler);
			events.add_ServiceRequested(handler);
			Assert.Equal(2, countCalls(out answer));
			events.remove_ServiceRequested(handler);
			Assert.Equal(1, countCalls(out answer));
			events.remove_ServiceRequested(handler);
			Assert.Equal(0, countCalls(out answer));
			Assert.Equal(-1, answer);

			events.add_ServiceRequested(handler);
			Assert.Equal(1, countCalls(out answer));
			events.add_ServiceRequested(handler);
			events.Dispose();
			Assert.Equal(0, countCalls(out answer));
			cab.UnRegister(ref services, ref retCode);
		}

		[Fact]
		public void DisposeLeavesTheBusAndStopsTheIRService()
		{
			CValraTix orb = new CValraTix();
			string output = consoleOf(delegate
			{
				request("STBTuneToChannel", "42");
				orb.Dispose();
			});
			Assert.Contains("IR service stopped", output);
			Assert.Contains("ValraTix unregistered", output);
			Assert.Contains("ValraTix left", output);
		}

		[Fact]
		public void MessageLoopRunsOnlyWithATuner()
		{
			// HasTuner is non-public, so it is reached by reflection, and Invoke returns a boxed
			// bool.
			MethodInfo hasTuner = typeof(CValraTix).GetMethod("HasTuner", BindingFlags.NonPublic | BindingFlags.Instance);
			CValraTix orb = new CValraTix();
			try
			{
				// With throwOnMissing false, a missing key is not an error. The checks then run:
				// key absent gives false, TunerPresent 0 gives false, and 1 gives true.
				Registry.LocalMachine.DeleteSubKeyTree(TUNER_KEY, false);
				Assert.False((bool) hasTuner.Invoke(orb, null));
				RegistryKey tuner = Registry.LocalMachine.CreateSubKey(TUNER_KEY);
				tuner.SetValue("TunerPresent", 0);
				Assert.False((bool) hasTuner.Invoke(orb, null));
				tuner.SetValue("TunerPresent", 1);
				tuner.Close();
				Assert.True((bool) hasTuner.Invoke(orb, null));
			}
			finally
			{
				orb.Dispose();
			}
		}
	}
}
