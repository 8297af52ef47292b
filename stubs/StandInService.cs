// Stand-in for the Fenlario Device Service (the real one is a separate program that drives USB headsets).
// Under Mono a named mutex is seen only inside the process that made it, so this stand-in runs in the
// caller's process: it creates the service's mutexes and publishes its IDeviceService over IPC remoting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace FenbeLor.Stubs
{
	/// <summary>
	/// The stand-in device service: one simulated headset with one child device, and the host's controls.
	/// </summary>
	public class StandInService : MarshalByRefObject, IDeviceService
	{
		/// <summary>
		/// What the service keeps of an attached client.
		/// </summary>
		private class Client
		{
			public string name;
			public bool softphoneAvailable;
			public IsAliveHandler isAliveHandler;
			public ShutdownEventHandler shutdownEventHandler;
			public DeviceAttachedEventHandler deviceAttachedEventHandler;
			public DeviceDetachedEventHandler deviceDetachedEventHandler;
		}

		private Mutex serviceMutex;
		private Mutex initializedMutex;
		private IpcChannel channel;
		private Dictionary<int, Client> clients = new Dictionary<int, Client>();
		private int lastClientHandle;
		private bool headsetAttached = true;
		private StandInDevice headset;
		private bool windowOpened;

		private StandInService()
		{
			headset = new StandInDevice(1, "FL-H100", "Fenlario Headset", "1.2.0", true);
			headset.Child = new StandInDevice(2, "FL-S10", "Fenlario Audio Shoe", "0.9.1", false);
		}


		/// <summary>
		/// Starts the stand-in: creates the service's mutexes and publishes the service on ipc://HectorIPC/FenlarioAPI_V1.rem.
		/// </summary>
		public static StandInService Start()
		{
			StandInService service = new StandInService();
			service.serviceMutex = new Mutex(false, "Fenlario_GNDeviceService");
			IDictionary properties = new Hashtable();
			properties["name"] = "FenlarioStandInService";
			properties["portName"] = "HectorIPC";
			BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
			serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
			service.channel = new IpcChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
			ChannelServices.RegisterChannel(service.channel, false);
			RemotingServices.Marshal(service, "FenlarioAPI_V1.rem", typeof(IDeviceService));
			service.initializedMutex = new Mutex(false, "Fenlario_GNDeviceServiceInitialized");
			return service;
		}


		/// <summary>
		/// Stops the stand-in: tells each client's shutdown handler, unpublishes the service and releases the mutexes.
		/// </summary>
		public void Stop()
		{
			foreach (Client client in new List<Client>(clients.Values))
			{
				client.shutdownEventHandler(true);
			}
			clients.Clear();
			RemotingServices.Disconnect(this);
			ChannelServices.UnregisterChannel(channel);
			initializedMutex.Close();
			serviceMutex.Close();
		}


		/// <summary>
		/// The simulated headset, for the host's controls.
		/// </summary>
		public StandInDevice Headset
		{
			get { return headset; }
		}


		/// <summary>
		/// True once a client asked for the service window.
		/// </summary>
		public bool WindowOpened
		{
			get { return windowOpened; }
		}


		/// <summary>
		/// The handle of the newest client attached under a name, 0 when there is none.
		/// </summary>
		public int ClientHandleOf(string name)
		{
			int found = 0;
			foreach (KeyValuePair<int, Client> pair in clients)
			{
				if (pair.Value.name == name && pair.Key > found)
				{
					found = pair.Key;
				}
			}
			return found;
		}


		/// <summary>
		/// The softphone availability a client last set.
		/// </summary>
		public bool IsSoftphoneAvailable(int clientHandle)
		{
			return clients[clientHandle].softphoneAvailable;
		}


		/// <summary>
		/// Asks a client's isAlive handler.
		/// </summary>
		public bool AskIsAlive(int clientHandle)
		{
			return clients[clientHandle].isAliveHandler();
		}


		/// <summary>
		/// Plugs the headset in: the clients' attached handlers and the headset's attached listeners fire.
		/// </summary>
		public void PlugInHeadset()
		{
			headsetAttached = true;
			foreach (Client client in new List<Client>(clients.Values))
			{
				if (client.deviceAttachedEventHandler != null)
				{
					client.deviceAttachedEventHandler(headset.AttachedEventArgs());
				}
			}
			headset.TellAttached();
		}


		/// <summary>
		/// Unplugs the headset: the clients' detached handlers and the headset's detached listeners fire.
		/// </summary>
		public void UnplugHeadset()
		{
			headsetAttached = false;
			foreach (Client client in new List<Client>(clients.Values))
			{
				if (client.deviceDetachedEventHandler != null)
				{
					client.deviceDetachedEventHandler(headset.DeviceHandle);
				}
			}
			headset.TellDetached();
		}


		/// <summary>
		/// Attaches a client; its attached handler is told of the attached headset.
		/// </summary>
		public int AttachClient(Guid id, string name, Version version, bool isSoftphone, IsAliveHandler isAliveHandler, ShutdownEventHandler shutdownEventHandler, DeviceAttachedEventHandler deviceAttachedEventHandler, DeviceDetachedEventHandler deviceDetachedEventHandler)
		{
			Client client = new Client();
			client.name = name;
			client.isAliveHandler = isAliveHandler;
			client.shutdownEventHandler = shutdownEventHandler;
			client.deviceAttachedEventHandler = deviceAttachedEventHandler;
			client.deviceDetachedEventHandler = deviceDetachedEventHandler;
			int clientHandle = Interlocked.Increment(ref lastClientHandle);
			clients[clientHandle] = client;
			if (headsetAttached && deviceAttachedEventHandler != null)
			{
				// Told from another thread, as the client may open the device from its handler.
				ThreadPool.QueueUserWorkItem(delegate { deviceAttachedEventHandler(headset.AttachedEventArgs()); });
			}
			return clientHandle;
		}


		/// <summary>
		/// Detaches a client, releasing its locks and listeners.
		/// </summary>
		public void DetachClient(int clientHandle)
		{
			clients.Remove(clientHandle);
			headset.Child.Close(clientHandle);
			headset.Close(clientHandle);
		}


		/// <summary>
		/// The stand-in's own version.
		/// </summary>
		public Version GetVersion()
		{
			return typeof(StandInService).Assembly.GetName().Version;
		}


		/// <summary>
		/// Keeps whether a client's softphone is available.
		/// </summary>
		public void SetSoftphoneAvailable(int clientHandle, bool available)
		{
			clients[clientHandle].softphoneAvailable = available;
		}


		/// <summary>
		/// The stand-in has no window: it notes the request and prints a line.
		/// </summary>
		public void OpenDeviceServiceWindow()
		{
			windowOpened = true;
			Console.WriteLine("Stand-in Fenlario Device Service: window opened");
		}


		/// <summary>
		/// Opens the attached headset by its handle.
		/// </summary>
		public IDevice OpenDevice(int clientHandle, int deviceHandle)
		{
			if (!headsetAttached || deviceHandle != headset.DeviceHandle)
			{
				throw new InvalidDeviceHandleException(deviceHandle, "No attached device has this handle");
			}
			return headset;
		}


		/// <summary>
		/// The service lives as long as it is published.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
