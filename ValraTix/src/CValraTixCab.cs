using System;
using System.Runtime.InteropServices;
using CABLib;

namespace ValraTix
{
	/// <summary>
	/// Joining and leaving the CAB: the services this satellite offers and the handler that receives
	/// their requests.
	/// </summary>
	internal partial class CValraTix
	{
		private static readonly string SATELLITE_NAME = "ValraTix";

		// Mono has no COM events, so the handler is added through the event provider itself.
		private _ICabInEvents_EventProvider cabEvents = null;

		private void createCab()
		{
			try
			{
				cabServicesHandlers[CABSERVICE_TUNETOCHANNEL.ToLower()] = new CabServiceHandler(cabServiceTuneToChannel);

				cab = new CabInClass();
				cabEvents = new _ICabInEvents_EventProvider(cab);
				cabEvents.add_ServiceRequested(new _ICabInEvents_ServiceRequestedEventHandler(cab_ServiceRequested));

				cab.CreateServices(ref cabServices, 1);
				cab.SetService(ref cabServices, 0, CABSERVICE_TUNETOCHANNEL, "Tunes the set-top box to a channel");
				object retCode = null;
				cab.Register("", SATELLITE_NAME, ref cabServices, ref retCode);
				if (!0.Equals(retCode))
				{
					log.Error("CAB Register returned " + retCode);
				}
			}
			catch (Exception ex)
			{
				log.Error("Could not join the CAB", ex);
			}
		}

		private void disposeCab()
		{
			if (cab != null)
			{
				try
				{
					object retCode = null;
					cab.UnRegister(ref cabServices, ref retCode);
					if (cabEvents != null)
					{
						cabEvents.Dispose();
					}
					cab.TerminateSatellite();
					Marshal.ReleaseComObject(cab);
				}
				catch (Exception ex)
				{
					log.Error("Could not leave the CAB", ex);
				}
				cabEvents = null;
				cab = null;
				cabServices = null;
			}
		}
	}
}
