/*
 * Wraps a COM component for .NET: CabInClass and the ICabIn interface expose its methods, and the
 * event types turn its _ICabInEvents callbacks into delegate calls. When a handler is added,
 * _ICabInEvents_EventProvider finds the component's connection point for the events interface, but
 * only once it is needed. It then creates one _ICabInEvents_SinkHelper holding that handler,
 * advises it, and keeps the returned cookie on the sink. The component calls the sink through
 * IDispatch by the DispIds on _ICabInEvents, and the sink forwards the call to its delegate,
 * passing ref arguments back. Removing the last handler, or calling Dispose, unadvises the sinks
 * and releases the connection point, so the next add starts over.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
namespace CABLib
{
	/// <summary>
	/// Receives the component's callbacks for one subscription. The provider sets just one of its
	/// three delegates, so the other two methods return without doing anything. With
	/// ClassInterfaceType.None, COM reaches it only through _ICabInEvents.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _ICabInEvents_SinkHelper : CABLib._ICabInEvents
	{
		/// <summary>
		/// Public so the provider can assign the handler and compare it with Equals when removing.
		/// </summary>
		public CABLib._ICabInEvents_ServiceRequestedEventHandler m_ServiceRequestedDelegate;
		
		public CABLib._ICabInEvents_StatusRequestedEventHandler m_StatusRequestedDelegate;
		
		public CABLib._ICabInEvents_ServiceRequested2EventHandler m_ServiceRequested2Delegate;
		
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise for this sink; Unadvise needs it to detach
		/// exactly this sink. It stays 0 until the provider assigns it right after Advise.
		/// </summary>
		public int m_dwCookie;
		
		/// <summary>
		/// Reached by the component through DispId 1. OutParams and RetCode pass by ref through the
		/// delegate, so whatever the handler writes goes back to the caller. With no handler set,
		/// they return unchanged.
		/// </summary>
		public void ServiceRequested(string Source, string ServiceName, object InParams, ref object OutParams, ref int RetCode)
		{
			if (m_ServiceRequestedDelegate != null)
			{
				m_ServiceRequestedDelegate(Source, ServiceName, InParams, ref OutParams, ref RetCode);
				return;
			}
		}
		
		/// <summary>
		/// A handler may set Status for the given SatId; with no handler, the caller's value is
		/// left as it was.
		/// </summary>
		public void StatusRequested(int SatId, ref CABLib.CABSTATUS Status)
		{
			if (m_StatusRequestedDelegate != null)
			{
				m_StatusRequestedDelegate(SatId, ref Status);
				return;
			}
		}
		
		/// <summary>
		/// Same forwarding as ServiceRequested, with the extra leading sd argument passed through
		/// untouched.
		/// </summary>
		public void ServiceRequested2(int sd, string Source, string ServiceName, object InParams, ref object OutParams, ref int RetCode)
		{
			if (m_ServiceRequested2Delegate != null)
			{
				m_ServiceRequested2Delegate(sd, Source, ServiceName, InParams, ref OutParams, ref RetCode);
				return;
			}
		}
		
		/// <summary>
		/// Internal, so sinks are created only inside this assembly, and here only by the
		/// provider's add methods.
		/// </summary>
		internal _ICabInEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_ServiceRequestedDelegate = null;
			this.m_StatusRequestedDelegate = null;
			this.m_ServiceRequested2Delegate = null;
		}
	} // End of class _ICabInEvents_SinkHelper
	
	internal sealed partial class _ICabInEvents_EventProvider : CABLib._ICabInEvents_Event, System.IDisposable
	{
		// Fields
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		
		/// <summary>
		/// Holds one sink per added handler, in the order they were added. It is null whenever
		/// m_ConnectionPoint is null, because Init creates both and every release path clears both.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// Stays null until the first handler is added, and is set back to null after the last one
		/// is removed.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		// Methods
		private void Init()
		{
			// Must equal the Guid on _ICabInEvents, the interface every sink implements, or the
			// lookup fails.
			System.Guid eventsIid = new Guid("EC57B835-CC0C-4EF6-93C6-58F9F75EEABB");
			// The ComTypes declaration does not preserve the HRESULT, so a failing lookup throws
			// here, before any list is created.
			m_ConnectionPointContainer.FindConnectionPoint(ref eventsIid, out m_ConnectionPoint);
			// A fresh list is created each time, because the release paths set it to null.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		
		/// <summary>
		/// Synchronized locks on this instance, so adds, removes and Finalize never interleave on
		/// one provider.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_ServiceRequested(CABLib._ICabInEvents_ServiceRequestedEventHandler h)
		{
			// Sets up the connection point on the first subscribe, and again after the last
			// handler was removed.
			if (m_ConnectionPoint == null)
			{
				this.Init();
			}
			// Each handler gets its own sink and cookie. Adding the same delegate twice advises
			// two sinks, and each callback then reaches it twice.
			CABLib._ICabInEvents_SinkHelper sink = new CABLib._ICabInEvents_SinkHelper();
			int cookie;
			m_ConnectionPoint.Advise(sink, out cookie);
			sink.m_dwCookie = cookie;
			sink.m_ServiceRequestedDelegate = h;
			m_aEventSinkHelpers.Add(sink);
		}
		
		/// <summary>
		/// Removes only the first sink whose delegate equals h under Delegate.Equals (same target
		/// and method). A handler that was never added, or an empty provider, leaves everything
		/// unchanged without error.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_ServiceRequested(CABLib._ICabInEvents_ServiceRequestedEventHandler h)
		{
			if (m_aEventSinkHelpers != null)
			{
				// count is read before removal. The loop breaks right after RemoveAt, so the
				// shrinking list is never indexed past its end.
				int count = m_aEventSinkHelpers.Count;
				int index = 0;
				if (0 < count)
				{
					do
					{
						CABLib._ICabInEvents_SinkHelper sink = (CABLib._ICabInEvents_SinkHelper) m_aEventSinkHelpers[index];
						// Sinks made for other events hold null here and are skipped.
						if (sink.m_ServiceRequestedDelegate != null && sink.m_ServiceRequestedDelegate.Equals(h))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							// count is the size before RemoveAt, so 1 means the list is now empty.
							// Example: with two handlers, the first remove sees count 2 and keeps
							// the connection point; the second sees count 1 and releases it.
							if (count <= 1)
							{
								// Releasing the runtime wrapper frees the connection point now
								// rather than whenever the GC runs. Nulling both fields makes the
								// next add call Init again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} while (index < count);
				}
			}
		}
		
		/// <summary>
		/// Same scheme as add_ServiceRequested, with the handler stored in the sink's
		/// StatusRequested slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_StatusRequested(CABLib._ICabInEvents_StatusRequestedEventHandler h)
		{
			if (m_ConnectionPoint == null)
			{
				this.Init();
			}
			CABLib._ICabInEvents_SinkHelper sink = new CABLib._ICabInEvents_SinkHelper();
			int cookie;
			m_ConnectionPoint.Advise(sink, out cookie);
			sink.m_dwCookie = cookie;
			sink.m_StatusRequestedDelegate = h;
			m_aEventSinkHelpers.Add(sink);
		}
		
		/// <summary>
		/// Same search and release rules as remove_ServiceRequested, matching only sinks made by
		/// add_StatusRequested.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_StatusRequested(CABLib._ICabInEvents_StatusRequestedEventHandler h)
		{
			if (m_aEventSinkHelpers != null)
			{
				int count = m_aEventSinkHelpers.Count;
				int index = 0;
				if (0 < count)
				{
					do
					{
						CABLib._ICabInEvents_SinkHelper sink = (CABLib._ICabInEvents_SinkHelper) m_aEventSinkHelpers[index];
						if (sink.m_StatusRequestedDelegate != null && sink.m_StatusRequestedDelegate.Equals(h))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} while (index < count);
				}
			}
		}
		
		/// <summary>
		/// Same scheme as add_ServiceRequested, with the handler stored in the sink's
		/// ServiceRequested2 slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void add_ServiceRequested2(CABLib._ICabInEvents_ServiceRequested2EventHandler h)
		{
			if (m_ConnectionPoint == null)
			{
				this.Init();
			}
			CABLib._ICabInEvents_SinkHelper sink = new CABLib._ICabInEvents_SinkHelper();
			int cookie;
			m_ConnectionPoint.Advise(sink, out cookie);
			sink.m_dwCookie = cookie;
			sink.m_ServiceRequested2Delegate = h;
			m_aEventSinkHelpers.Add(sink);
		}
		
		/// <summary>
		/// Same search and release rules as remove_ServiceRequested, matching only sinks made by
		/// add_ServiceRequested2.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void remove_ServiceRequested2(CABLib._ICabInEvents_ServiceRequested2EventHandler h)
		{
			if (m_aEventSinkHelpers != null)
			{
				int count = m_aEventSinkHelpers.Count;
				int index = 0;
				if (0 < count)
				{
					do
					{
						CABLib._ICabInEvents_SinkHelper sink = (CABLib._ICabInEvents_SinkHelper) m_aEventSinkHelpers[index];
						if (sink.m_ServiceRequested2Delegate != null && sink.m_ServiceRequested2Delegate.Equals(h))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sink.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
						index++;
					} while (index < count);
				}
			}
		}
		
		/// <summary>
		/// Only stores the container, and nothing is advised until the first add. The cast throws
		/// InvalidCastException if the object does not implement IConnectionPointContainer.
		/// </summary>
		public _ICabInEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container);
		}
		
		/// <summary>
		/// Runs the same cleanup as Finalize, then calls GC.SuppressFinalize on this instance.
		/// </summary>
		public void Dispose()
		{
			this.Finalize();
			System.GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Unadvises every sink still held and releases the connection point, as the remove
		/// methods do after the last sink.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Finalize()
		{
			if (m_ConnectionPoint != null)
			{
				// Each sink is unadvised with its own cookie; afterwards the list is dropped
				// rather than emptied.
				foreach (CABLib._ICabInEvents_SinkHelper sink in m_aEventSinkHelpers)
				{
					m_ConnectionPoint.Unadvise(sink.m_dwCookie);
				}
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	} // End of class _ICabInEvents_EventProvider
	
	/// <summary>
	/// The type of Request's Flags argument.
	/// </summary>
	public enum CABFLAGS
	{
		CAB_NOFLAGS = 0,
		CAB_ASYNCHRONOUS = 1,
	}
	
	/// <summary>
	/// Status values exchanged by PingSatellite, DirectoryPingSatellite and the StatusRequested
	/// callback.
	/// </summary>
	public enum CABSTATUS
	{
		CAB_UNKNOWN = 0,
		CAB_ALIVE = 1,
		CAB_DEAD = 2,
	}
	
	/// <summary>
	/// Carries the same names and values as CABSTATUS.
	/// </summary>
	public enum __MIDL___MIDL_itf_Cab_0000_0003
	{
		CAB_UNKNOWN = 0,
		CAB_ALIVE = 1,
		CAB_DEAD = 2,
	}
	
	/// <summary>
	/// Carries the same names and values as CABFLAGS.
	/// </summary>
	public enum __MIDL___MIDL_itf_Cab_0000_0004
	{
		CAB_NOFLAGS = 0,
		CAB_ASYNCHRONOUS = 1,
	}
	
	/// <summary>
	/// The event interface of CabInClass. Its add_ and remove_ methods stand on
	/// _ICabInEvents_EventProvider.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public interface _ICabInEvents_Event
	{
	}
	
	/// <summary>
	/// The coclass interface: creating it creates a CabInClass.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("A88C52C5-ED2D-4570-A7E1-0C1A0D44C476")]
	[System.Runtime.InteropServices.CoClass(typeof(CABLib.CabInClass))]
	public interface CabIn : CABLib.ICabIn, CABLib._ICabInEvents_Event
	{
	}
	
	/// <summary>
	/// The runtime creates the COM object for this class by the Guid given here, and routes each
	/// extern member to the component. ComSourceInterfaces names _ICabInEvents as the event
	/// interface, in a string ending with the double null the attribute expects.
	/// </summary>
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
	[System.Runtime.InteropServices.ComSourceInterfaces("CABLib._ICabInEvents\0\0")]
	[System.Runtime.InteropServices.Guid("D8B4A55C-FA70-4181-B340-B92451E4DA62")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CabInClass : CABLib.ICabIn, CABLib.CabIn, CABLib._ICabInEvents_Event
	{
		/// <summary>
		/// Strings go as BSTR and objects as VARIANT (UnmanagedType.Struct), and ref parameters
		/// come back as the component sets them. Each member carries the same DispId as on ICabIn.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern void DirectoryPingSatellite([In, MarshalAs(UnmanagedType.BStr)] string SatName, [In, MarshalAs(UnmanagedType.BStr)] string HostName, int PortNumber, int SatId, [In, Out, ComAliasName("CABLib.CABSTATUS")] ref CABLib.CABSTATUS Status);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern void DirectoryRegister([In, MarshalAs(UnmanagedType.BStr)] string Directory, int Port, [In, MarshalAs(UnmanagedType.BStr)] string SatName, [MarshalAs(UnmanagedType.Struct)] ref object Service, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		/// <summary>
		/// pArray passes in and out as a VARIANT, so the component can replace the caller's value.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void VarArrayCreate([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pArray, int Size);
		
		/// <summary>
		/// OutParams and RetCode are ref VARIANTs that the component can fill; Flags takes a
		/// CABFLAGS value.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void Request([In, MarshalAs(UnmanagedType.BStr)] string Destination, [In, MarshalAs(UnmanagedType.BStr)] string ServiceName, [In, MarshalAs(UnmanagedType.Struct)] object InParams, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object OutParams, [In, ComAliasName("CABLib.CABFLAGS")] CABLib.CABFLAGS Flags, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		/// <summary>
		/// pVarServs passes in and out as a VARIANT, the same way SetService takes it.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void CreateServices([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pVarServs, int NbServices);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void UnRegister([MarshalAs(UnmanagedType.Struct)] ref object Service, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern void VarArraySetElement([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pArray, int Index, [In, MarshalAs(UnmanagedType.Struct)] object Element);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern void SetService([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pVarServs, int Index, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Description);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void VarArrayGetElement([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pArray, int Index, [MarshalAs(UnmanagedType.Struct)] ref object Element);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern void Register([In, MarshalAs(UnmanagedType.BStr)] string Directory, [In, MarshalAs(UnmanagedType.BStr)] string SatName, [MarshalAs(UnmanagedType.Struct)] ref object Service, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern void PingSatellite([In, MarshalAs(UnmanagedType.BStr)] string SatName, int SatId, [In, Out, ComAliasName("CABLib.CABSTATUS")] ref CABLib.CABSTATUS Status);
		
		/// <summary>
		/// SatId is passed by ref, so the component writes its answer into the caller's variable.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern void GetSatelliteId(ref int SatId);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern void SetLog(ref byte log);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern void TerminateSatellite();
	} // End of class CabInClass
	
	/// <summary>
	/// A dual interface: early-bound calls use vtable slots in the order the methods are declared
	/// here, so reordering them breaks those calls, while late-bound callers go by DispId. It
	/// shares its Guid with CabIn.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.ComImport]
	[System.Runtime.InteropServices.Guid("A88C52C5-ED2D-4570-A7E1-0C1A0D44C476")]
	public interface ICabIn
	{
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(15)]
		void DirectoryPingSatellite([In, MarshalAs(UnmanagedType.BStr)] string SatName, [In, MarshalAs(UnmanagedType.BStr)] string HostName, int PortNumber, int SatId, [In, Out, ComAliasName("CABLib.CABSTATUS")] ref CABLib.CABSTATUS Status);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(16)]
		void DirectoryRegister([In, MarshalAs(UnmanagedType.BStr)] string Directory, int Port, [In, MarshalAs(UnmanagedType.BStr)] string SatName, [MarshalAs(UnmanagedType.Struct)] ref object Service, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void VarArrayCreate([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pArray, int Size);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(9)]
		void Request([In, MarshalAs(UnmanagedType.BStr)] string Destination, [In, MarshalAs(UnmanagedType.BStr)] string ServiceName, [In, MarshalAs(UnmanagedType.Struct)] object InParams, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object OutParams, [In, ComAliasName("CABLib.CABFLAGS")] CABLib.CABFLAGS Flags, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void CreateServices([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pVarServs, int NbServices);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void UnRegister([MarshalAs(UnmanagedType.Struct)] ref object Service, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(7)]
		void VarArraySetElement([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pArray, int Index, [In, MarshalAs(UnmanagedType.Struct)] object Element);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(4)]
		void SetService([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pVarServs, int Index, [In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Description);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void VarArrayGetElement([In, Out, MarshalAs(UnmanagedType.Struct)] ref object pArray, int Index, [MarshalAs(UnmanagedType.Struct)] ref object Element);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(10)]
		void Register([In, MarshalAs(UnmanagedType.BStr)] string Directory, [In, MarshalAs(UnmanagedType.BStr)] string SatName, [MarshalAs(UnmanagedType.Struct)] ref object Service, [MarshalAs(UnmanagedType.Struct)] ref object RetCode);
		
		/// <summary>
		/// Status is in/out, so the caller's value goes in and the component may replace it.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(13)]
		void PingSatellite([In, MarshalAs(UnmanagedType.BStr)] string SatName, int SatId, [In, Out, ComAliasName("CABLib.CABSTATUS")] ref CABLib.CABSTATUS Status);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(11)]
		void GetSatelliteId(ref int SatId);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(17)]
		void SetLog(ref byte log);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(14)]
		void TerminateSatellite();
	}
	
	/// <summary>
	/// Dispatch-only, so the component reaches sinks through IDispatch::Invoke by DispIds 1 to 3.
	/// The sink helper's methods mirror these signatures.
	/// </summary>
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.Guid("EC57B835-CC0C-4EF6-93C6-58F9F75EEABB")]
	[System.Runtime.InteropServices.ComImport]
	public interface _ICabInEvents
	{
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void ServiceRequested([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string ServiceName, [In, MarshalAs(UnmanagedType.Struct)] object InParams, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object OutParams, ref int RetCode);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void StatusRequested(int SatId, [In, Out, ComAliasName("CABLib.CABSTATUS")] ref CABLib.CABSTATUS Status);
		
		[MethodImplAttribute(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void ServiceRequested2(int sd, [In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string ServiceName, [In, MarshalAs(UnmanagedType.Struct)] object InParams, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object OutParams, ref int RetCode);
	}
	
	/// <summary>
	/// Same parameters as ServiceRequested2 on _ICabInEvents, so the sink can pass its ref
	/// arguments straight through.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void _ICabInEvents_ServiceRequested2EventHandler(int sd, [In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string ServiceName, [In, MarshalAs(UnmanagedType.Struct)] object InParams, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object OutParams, ref int RetCode);
	
	/// <summary>
	/// Same parameters as ServiceRequested on _ICabInEvents, so OutParams and RetCode flow back
	/// through the sink.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void _ICabInEvents_ServiceRequestedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string ServiceName, [In, MarshalAs(UnmanagedType.Struct)] object InParams, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object OutParams, ref int RetCode);
	
	/// <summary>
	/// Same parameters as StatusRequested on _ICabInEvents, so a handler can set Status by ref.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void _ICabInEvents_StatusRequestedEventHandler(int SatId, [In, Out, ComAliasName("CABLib.CABSTATUS")] ref CABLib.CABSTATUS Status);
}
