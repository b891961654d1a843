/*
 * Reads set-top-box settings for IR control and tunes channels through an IR service. MCIR loads
 * its settings at construction, first from an XML config under the common application data folder
 * and, if that throws, from registry keys. The first TuneToChannel calls Start, which starts the
 * IR service manager and initializes a set-top box with XML built from those settings. Stop clears
 * the box, so the next tune request starts everything again.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

using ehiProxy;
using ehCIR;
using Microsoft.Win32;
using log4net;

namespace ValraTix
{
	public class Win32API
	{
		[DllImport("shell32.dll", SetLastError=true)] 
		public extern static int SHGetFolderPath(int handle, int folder, int token, 
			int flags, System.Text.StringBuilder path); 

		/// <summary>
		/// Folder identifiers passed to SHGetFolderPath; MAX_PATH sizes its output buffer.
		/// </summary>
		public static int CSIDL_COMMON_VIDEO = 0x37; // video directory 
		public static int CSIDL_COMMON_APPDATA = 35;
		public static int CSIDL_COMMON_DOCUMENTS = 46;
		public static int MAX_PATH = 260;
	}

	public class MCIR : IDisposable
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		ISetTopBox m_SetTopBox = null;
		IIRServiceManager m_IRM = null;

		/// <summary>
		/// Bracketed placeholders are swapped for values by buildXml.
		/// </summary>
		private const string DEFAULT_XML = @"<stb>
<keyinterval>[KEYINTERVAL]</keyinterval>
<useenter>[USEENTER]</useenter>
<numdigits>[NUMDIGITS]</numdigits>
<codeseturl>[CODESETURL]</codeseturl>
</stb>";

		private string MCE_CONFIG = @"Microsoft\eHome\ehshell.config";

		/// <summary>
		/// Filled by readMCEConfig; any field it does not reach stays 0 or null.
		/// </summary>
		int m_iVideoSource;
		int m_fHasSTB;
		int m_cDigits;
		int m_fEnter;
		int m_fHasSTBRemote;
		string m_strCodesetSTB;

		public MCIR()
		{
			readMCEConfig();
		}

		public void Dispose()
		{
			log.Debug("Disposing MCIR");
			if (m_IRM != null)
			{
				Stop();
			}
		}

		private string getDefaultXml()
		{
			return DEFAULT_XML;
		}

		private bool readMCEConfig()
		{
			try
			{
				System.Text.StringBuilder path = new System.Text.StringBuilder(Win32API.MAX_PATH); 
				Win32API.SHGetFolderPath( 0, Win32API.CSIDL_COMMON_APPDATA, 0, 0, path); 
				path.Append(@"\" + MCE_CONFIG);
				System.Xml.XmlDocument doc = new System.Xml.XmlDataDocument();
				doc.XmlResolver = null;
				doc.Load(path.ToString());

				System.Xml.XmlNode xmlReg, xmlConfig, xmlSTBSettings, RecordingSettings;

				// Walks the document's last node, its STBSettings child, then the first child
				// three levels down; any missing node throws and moves to the registry.
				xmlReg = doc.LastChild;        
				xmlConfig = xmlReg["STBSettings"].FirstChild;
				xmlSTBSettings = xmlConfig.FirstChild;
				RecordingSettings = xmlSTBSettings.FirstChild;

				m_iVideoSource = int.Parse(RecordingSettings["iVideoSource"].InnerText); 
				m_fHasSTB = int.Parse(RecordingSettings["fHasSTB"].InnerText); 
				m_cDigits = int.Parse(RecordingSettings["cDigits"].InnerText); 
				m_fEnter = int.Parse(RecordingSettings["fEnter"].InnerText); 
				m_fHasSTBRemote = int.Parse(RecordingSettings["fHasSTBRemote"].InnerText); 
				m_strCodesetSTB = RecordingSettings["strCodesetSTB"].InnerText; 

				return true;
			}
			catch (Exception ex)
			{
				log.Error("", ex);
			
				// XML failed, try registry
				try
				{
					Microsoft.Win32.RegistryKey MediaCenterKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Settings\TVConfig");
			
					// An absent key leaves its fields untouched, and the method still returns
					// true.
					if (MediaCenterKey != null)
					{
						m_fHasSTB = Int32.Parse(MediaCenterKey.GetValue("fHasSTB").ToString());
						m_iVideoSource = Int32.Parse(MediaCenterKey.GetValue("iVideoSource").ToString());
						MediaCenterKey.Close();
					}
	
					MediaCenterKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Settings\RecorderSettings0");
					if (MediaCenterKey != null)
					{
						m_cDigits = Int32.Parse(MediaCenterKey.GetValue("cDigits").ToString());
						m_fEnter = Int32.Parse(MediaCenterKey.GetValue("fEnter").ToString());
						m_fHasSTBRemote = Int32.Parse(MediaCenterKey.GetValue("fHasSTBRemote").ToString());
						m_strCodesetSTB = MediaCenterKey.GetValue("strCodesetSTB").ToString();
						MediaCenterKey.Close();
					}
					return true;
				}
				catch (Exception)
				{
					log.Error("Could not get config from registry", ex);
					return false;
				}
			}
		}

		public int getInputSource()
		{
			return m_iVideoSource;
		}

		public string buildXml()
		{
			string buffer = DEFAULT_XML;

			// The key interval is always 200; only m_fEnter == 1 gives "true", so 2 gives "false".
			// With m_cDigits 3 the result holds <numdigits>3</numdigits>.
			buffer = buffer.Replace("[KEYINTERVAL]", "200");
			buffer = buffer.Replace("[USEENTER]", (m_fEnter == 1) ? "true" : "false");
			buffer = buffer.Replace("[NUMDIGITS]", m_cDigits.ToString());
			// The codeset text was read as plain text, so it is XML-escaped here.
			buffer = buffer.Replace("[CODESETURL]", System.Security.SecurityElement.Escape(m_strCodesetSTB));

			return buffer;
		}

		public void Start()
		{
			try
			{
				m_IRM = new IRService.IRServiceManager();
				m_IRM.Start();
				m_SetTopBox = new IRService.CSetTopBox();
				// If any step here throws, the catch below stops the manager and clears the box,
				// so the following TuneToChannel call fails and the next one calls Start again.
				m_SetTopBox.Initialize(buildXml());
				log.Debug("using codeset " + m_strCodesetSTB);
			}
			catch (Exception ex)
			{
				log.Error("", ex);
				// Stop needs a manager; when the manager constructor itself failed there is
				// nothing to stop.
				if (m_IRM != null)
				{
					Stop();
				}
			}
		}

		public void Stop()
		{
			try
			{
				// The box is cleared first so TuneToChannel restarts even if stopping the manager
				// throws.
				m_SetTopBox = null;
				m_IRM.Stop();
				m_IRM = null;
			}
			catch (Exception ex)
			{
				log.Error("", ex);
			}
		}

		public void TuneToChannel(int channel)
		{
			// If Start fails, the box stays null and the call below throws, is logged and rethrown
			// to the caller.
			if (m_SetTopBox == null)
			{
				Start();
			}
			try 
			{
				m_SetTopBox.TuneToChannel(channel);
			}
			catch (Exception ex)
			{
				log.Error("", ex);
				throw;
			}
		}
	}
}
