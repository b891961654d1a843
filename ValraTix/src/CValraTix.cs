/*
 * Runs a Windows Forms application context that starts only when the registry reports a tuner and
 * answers named CAB service requests by channel-tuning over IR. A request passes from
 * cab_ServiceRequested to cab_delegate, which finds a handler in cabServicesHandlers by the
 * lowercased service name and hands back its result and return code. The tune handler creates one
 * MCIR on first use and keeps it until Dispose releases it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using CABLib;
using ehiProxy;
using log4net;

namespace ValraTix
{
	internal partial class CValraTix : ApplicationContext
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private static readonly string CABSERVICE_TUNETOCHANNEL = "STBTuneToChannel";

		/// <summary>
		/// Handler shape stored in cabServicesHandlers; retCode 0 means success and -1 failure.
		/// </summary>
		private delegate void CabServiceHandler(string source, object inParams, ref object outParams, ref int retCode);
		private Hashtable cabServicesHandlers = new Hashtable();

		private CabInClass cab = null;
		private object cabServices = null;

		private MCIR m_IR;

		[STAThread]
		static void Main()
		{
			try
			{
				CValraTix orb=new CValraTix();
				// A missing registry key gives false, so the context never runs; a missing or
				// non-numeric value throws and is logged below.
				if (orb.HasTuner() == true)
				{
					Application.Run(orb);
				}
				else 
				{
					Application.Exit();
				}
			}
			catch (Exception ex)
			{
				log.Error("", ex);
			}
		}

		public CValraTix()
		{
			createCab();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_IR != null)
				{
					m_IR.Dispose();
				}
				disposeCab();
				log.Debug("Disposing");
			}
			base.Dispose( disposing );
		}

		private bool HasTuner()
		{
			int TunerPresent = 0;
			Microsoft.Win32.RegistryKey OrbTVBufferKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Orb networks\Orb\OrbTVBuffer");
			if (OrbTVBufferKey != null)
			{
				TunerPresent = Int32.Parse(OrbTVBufferKey.GetValue("TunerPresent").ToString());
				OrbTVBufferKey.Close();
			}

			if (TunerPresent > 0)
			{
				return(true);
			}
			return(false);
		}

		private void cab_ServiceRequested(string source, string service, object inParams, 
			ref object outParams, ref int retCode)
		{
			try 
			{
				log.Debug("CAB service (" + service + ") from " + source);

				// retVals always has two slots: [0] the output and [1] the boxed return code.
				object[] retVals  = cab_delegate(source, service, inParams);
				
				outParams = retVals[0];
				retCode = (int) retVals[1];
			} 
			catch (Exception ex)
			{
				log.Error("Cab service exception", ex);
				retCode = -1;
			}
			log.Debug("CAB service (" + service + ") returned " + retCode);
		}

		private delegate object[] cab_ServiceRequestedDelegate(string source, string 
			service, object inParams);

		private object[] cab_delegate(string source, string service, object inParams)
		{
			try 
			{
				object outParams = null;
				int retCode = 0;

				// Keys are lowercase, so "STBTuneToChannel" is looked up as "stbtunetochannel"; a
				// null service throws and yields -1.
				CabServiceHandler dispatcher = (CabServiceHandler) cabServicesHandlers[ 
					service.ToLower()];
				if (dispatcher != null) 
				{
					dispatcher(source, inParams, ref outParams, ref retCode);
				} 
				else 
				{
					// -2 marks a service with no registered handler, distinct from -1 for a
					// handler failure.
					retCode = -2;
				}
				return new object[] {outParams, retCode};
			} 
			catch (Exception ex)
			{
				log.Error("", ex);
				object[] ret = new object[2];

				// Indicate error
				ret[1] =  -1;
				return ret;
			}
		}


		private void cabServiceTuneToChannel(string source, object inParams,
			ref object outParams, ref int retCode)
		{
			retCode = -1;
			try
			{
				// A string "7" becomes 7; text that is not a number throws and returns -1.
				int channel = Convert.ToInt32(inParams);
				// Created once and reused for later calls.
				if (m_IR == null)
				{
					m_IR = new MCIR();
				}
				m_IR.TuneToChannel(channel);
				retCode = 0;
			}
			catch (Exception ex)
			{
				log.Error("", ex);
				retCode = -1;
			}
		}
	}
}
