using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ValraTix.Tests
{
	// The registry is a throwaway one.
	public class ValraTixTests
	{
		private const string RECORDER_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Settings\RecorderSettings0";

		static ValraTixTests()
		{
			string registry = Path.Combine(Path.GetTempPath(), "ValraTix.Tests." + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
		}

		[Fact]
		public void SettingsComeFromTheRegistryWithoutEhshellConfig()
		{
			RegistryKey recorder = Registry.LocalMachine.CreateSubKey(RECORDER_KEY);
			recorder.SetValue("cDigits", 3);
			recorder.SetValue("fEnter", 1);
			recorder.SetValue("fHasSTBRemote", 1);
			recorder.SetValue("strCodesetSTB", "codesets/stb-0420.xml");
			recorder.Close();

			string xml = new MCIR().buildXml();
			Assert.Contains("<numdigits>3</numdigits>", xml);
			Assert.Contains("<useenter>true</useenter>", xml);
			Assert.Contains("<codeseturl>codesets/stb-0420.xml</codeseturl>", xml);
		}
	}
}
