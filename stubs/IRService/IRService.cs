// Stand-in for Windows Media Center's IR blaster service (ehiProxy, ehCIR), a device that can't be had
// here: the manager only knows whether it was started, and the set-top box writes each channel it is
// told to tune to the console, with the settings it was initialised with.
using System;
using System.Xml;

namespace ehiProxy
{
	public interface ISetTopBox
	{
		void Initialize(string xml);
		void TuneToChannel(int channel);
	}
}

namespace ehCIR
{
	public interface IIRServiceManager
	{
		void Start();
		void Stop();
	}
}

namespace IRService
{
	public class IRServiceManager : ehCIR.IIRServiceManager
	{
		private bool m_Started = false;

		public void Start()
		{
			m_Started = true;
			Console.WriteLine("IR service started");
		}

		public void Stop()
		{
			if (!m_Started)
			{
				throw new InvalidOperationException("The IR service was not started");
			}
			m_Started = false;
			Console.WriteLine("IR service stopped");
		}
	}

	public class CSetTopBox : ehiProxy.ISetTopBox
	{
		private XmlElement m_Settings = null;

		public void Initialize(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			m_Settings = doc.DocumentElement;
		}

		public void TuneToChannel(int channel)
		{
			Console.WriteLine("Set-top box tuned to channel " + channel + " (numdigits " + m_Settings["numdigits"].InnerText
				+ ", useenter " + m_Settings["useenter"].InnerText + ", codeseturl " + m_Settings["codeseturl"].InnerText + ")");
		}
	}
}
