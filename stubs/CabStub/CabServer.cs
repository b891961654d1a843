// Stand-in for the CAB, the COM message bus that satellites join, whose server can't be had here.
// libole32.so (ole32.c) hands out a CabServer for each CabInClass made. One bus per process: every
// CabServer reaches the same table of satellites. A thread reads requests from standard input, one a
// line: <satellite> <service> [<parameter>].
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using CABLib;

namespace CabStub
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class CabServer : ICabIn, IConnectionPointContainer, IConnectionPoint
	{
		private const int CONNECT_E_NOCONNECTION = unchecked((int) 0x80040200);

		private static Hashtable satellites = Hashtable.Synchronized(new Hashtable());
		private static Thread consoleReader = null;

		private string name = "";
		private Hashtable sinks = new Hashtable();
		private int lastCookie = 0;

		[DllImport("ole32.dll")]
		private static extern IntPtr ConnectionPointForwarder(IntPtr inner);

		public static IntPtr Create()
		{
			return Marshal.GetIUnknownForObject(new CabServer());
		}

		private static void ReadConsole()
		{
			CabServer console = new CabServer();
			console.name = "Console";
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				string[] words = line.Split(new char[] {' '}, 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length < 2)
				{
					Console.WriteLine("usage: <satellite> <service> [<parameter>]");
					continue;
				}
				object outParams = null;
				object retCode = null;
				console.Request(words[0], words[1], words.Length > 2 ? words[2] : null, ref outParams, CABFLAGS.CAB_NOFLAGS, ref retCode);
				Console.WriteLine(words[1] + " returned " + retCode);
			}
		}

		public void CreateServices(ref object pVarServs, int NbServices)
		{
			pVarServs = new string[NbServices];
		}

		public void SetService(ref object pVarServs, int Index, string Name, string Description)
		{
			((string[]) pVarServs)[Index] = Name;
		}

		public void Register(string Directory, string SatName, ref object Service, ref object RetCode)
		{
			name = SatName;
			satellites[SatName] = this;
			lock (satellites)
			{
				// Requests are read once a satellite has joined.
				if (consoleReader == null)
				{
					consoleReader = new Thread(new ThreadStart(ReadConsole));
					consoleReader.IsBackground = true;
					consoleReader.Start();
				}
			}
			Console.WriteLine(SatName + " registered: " + String.Join(", ", (string[]) Service));
			RetCode = 0;
		}

		public void UnRegister(ref object Service, ref object RetCode)
		{
			if (satellites[name] == this)
			{
				satellites.Remove(name);
			}
			Console.WriteLine(name + " unregistered");
			RetCode = 0;
		}

		public void TerminateSatellite()
		{
			Console.WriteLine(name + " left the bus");
		}

		// Delivers the request to each sink of the satellite registered as Destination; -1 when there
		// is none, or none answers.
		public void Request(string Destination, string ServiceName, object InParams, ref object OutParams, CABFLAGS Flags, ref object RetCode)
		{
			CabServer destination = (CabServer) satellites[Destination];
			ArrayList destinationSinks = new ArrayList();
			if (destination != null)
			{
				lock (destination.sinks)
				{
					destinationSinks.AddRange(destination.sinks.Values);
				}
			}
			int retCode = -1;
			foreach (_ICabInEvents sink in destinationSinks)
			{
				sink.ServiceRequested(name, ServiceName, InParams, ref OutParams, ref retCode);
			}
			RetCode = retCode;
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			if (riid != typeof(_ICabInEvents).GUID)
			{
				throw new COMException("No such connection point", CONNECT_E_NOCONNECTION);
			}
			IntPtr forwarder = ConnectionPointForwarder(Marshal.GetComInterfaceForObject(this, typeof(IConnectionPoint)));
			ppCP = (IConnectionPoint) Marshal.GetObjectForIUnknown(forwarder);
			Marshal.Release(forwarder);
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			lock (sinks)
			{
				pdwCookie = ++lastCookie;
				sinks[pdwCookie] = pUnkSink;
			}
		}

		/// <summary>
		/// Under COM's IConnectionPoint, an unknown cookie makes Unadvise return
		/// CONNECT_E_NOCONNECTION; here Hashtable.Remove ignores it silently.
		/// </summary>
		public void Unadvise(int dwCookie)
		{
			lock (sinks)
			{
				sinks.Remove(dwCookie);
			}
		}

		// No caller uses these.
		public void DirectoryPingSatellite(string SatName, string HostName, int PortNumber, int SatId, ref CABSTATUS Status) { throw new NotImplementedException(); }
		public void DirectoryRegister(string Directory, int Port, string SatName, ref object Service, ref object RetCode) { throw new NotImplementedException(); }
		public void VarArrayCreate(ref object pArray, int Size) { throw new NotImplementedException(); }
		public void VarArraySetElement(ref object pArray, int Index, object Element) { throw new NotImplementedException(); }
		public void VarArrayGetElement(ref object pArray, int Index, ref object Element) { throw new NotImplementedException(); }
		public void PingSatellite(string SatName, int SatId, ref CABSTATUS Status) { throw new NotImplementedException(); }
		public void GetSatelliteId(ref int SatId) { throw new NotImplementedException(); }
		public void SetLog(ref byte log) { throw new NotImplementedException(); }
		/// <summary>
		/// Under COM, these four IConnectionPointContainer and IConnectionPoint methods hand back
		/// an enumerator, the interface IID and the container. This stub throws
		/// NotImplementedException instead.
		/// </summary>
		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
		public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
		public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
	}
}
