/*
 * Connects a client process to the device service over .NET Remoting IPC and hands out device
 * proxies. Connect checks named mutexes to see whether the service runs, optionally launches it
 * from a registry path, waits for its initialization mutex, registers a callback channel, gets an
 * IDeviceService proxy, and attaches with the caller's callbacks wrapped in MarshalByRefObject
 * helpers. All state is static, so there is one connection per AppDomain; GetVersion,
 * SetSoftphoneAvailable, OpenDeviceServiceWindow and OpenDevice need Connect to have succeeded,
 * and Disconnect undoes it. Each helper keeps a delegate behind a lock-free event and has an
 * infinite remoting lease.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Threading;
namespace FenbeLor
{
	public static class FenlarioDeviceService
	{
		/// <summary>
		/// Read only when the service is not running and Connect was asked to start it.
		/// </summary>
		private const string PCSUITE_REGISTRY_KEY = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Fenlario\\Fenlario PC Suite";
		private const string SERVEREXE_REGISTRY_VALUE = "ServerExecutable";
		/// <summary>
		/// Set to true just before AttachClient, so for a short window connected is true while
		/// clientHandle is still -1; OpenDevice waits out that window.
		/// </summary>
		private static bool connected;
		private static int clientHandle = -1;
		private static IDeviceService serverInterface;
		private static IpcChannel channel;
		private static DeviceAttachedEventHandler localDeviceAttachedEventHandler;
		private static DeviceDetachedEventHandler localDeviceDetachedEventHandler;
		private static ShutdownEventHandler localShutdownEventHandler;
		private static IsAliveHandler localIsAliveHandler;
		private static DeviceAttachedEventHelper deviceAttachedEventHelper;
		private static DeviceDetachedEventHelper deviceDetachedEventHelper;
		private static IsAliveHelper isAliveHelper;
		private static ShutdownEventHelper shutdownEventHelper;
		/// <summary>
		/// name, version, isAliveHandler and shutdownNotificationHandler must be non-null, while
		/// the two device handlers may be null and are then not passed to the service. A second
		/// call while connected throws, and every failure from channel setup on is rethrown as
		/// FenlarioAPIException with the cause as inner exception.
		/// </summary>
		public static void Connect(Guid id, string name, Version version, bool isSoftphone, bool startServer, IsAliveHandler isAliveHandler, ShutdownEventHandler shutdownNotificationHandler, DeviceAttachedEventHandler deviceAttachedHandler, DeviceDetachedEventHandler deviceDetachedHandler)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}
			if (isAliveHandler == null)
			{
				throw new ArgumentNullException("isAliveHandler");
			}
			if (shutdownNotificationHandler == null)
			{
				throw new ArgumentNullException("shutdownNotificationHandler");
			}
			if (FenlarioDeviceService.connected)
			{
				throw new FenlarioAPIException("Only one server connection per client is allowed");
			}
			try
			{
				// Opened with ReadPermissions only to test whether the mutex exists, then closed
				// at once; only WaitHandleCannotBeOpenedException leads to the launch path, any
				// other exception propagates.
				Mutex mutex = Mutex.OpenExisting("Fenlario_GNDeviceService", System.Security.AccessControl.MutexRights.ReadPermissions);
				mutex.Close();
			}
			catch (WaitHandleCannotBeOpenedException)
			{
				if (!startServer)
				{
					throw new FenlarioAPIException("Fenlario Device Service is not running");
				}
				// Registry.GetValue returns the "" default when the value is absent and null when
				// the key is absent; IsNullOrEmpty covers both.
				string serverExecutable = (string)Registry.GetValue(PCSUITE_REGISTRY_KEY, SERVEREXE_REGISTRY_VALUE, "");
				if (string.IsNullOrEmpty(serverExecutable))
				{
					throw new FenlarioAPIException("Unable to start Fenlario Device Service - registry key missing");
				}
				if (File.Exists(serverExecutable))
				{
					try
					{
						Process process = new Process();
						process.StartInfo.FileName = serverExecutable;
						process.StartInfo.WorkingDirectory = Path.GetDirectoryName(serverExecutable);
						process.Start();
					}
					catch (Exception)
					{
						throw new FenlarioAPIException("Unable to launch Fenlario Device Service");
					}
					// Worst case before the timeout: 3000 ms, then five probes each followed by a
					// 1500 ms sleep on failure, about 10.5 s in all.
					Thread.Sleep(3000);
					bool serviceStarted = false;
					for (int i = 0; i < 5; i++)
					{
						try
						{
							Mutex mutex = Mutex.OpenExisting("Fenlario_GNDeviceService", System.Security.AccessControl.MutexRights.ReadPermissions);
							mutex.Close();
							serviceStarted = true;
							break;
						}
						catch (Exception)
						{
							Thread.Sleep(1500);
						}
					}
					if (!serviceStarted)
					{
						throw new FenlarioAPIException("Unable to start Fenlario Device Service. Timeout occurred");
					}
				}
				else
				{
					throw new FenlarioAPIException("Fenlario Device Service executable not found (" + serverExecutable + ")");
				}
			}
			bool serviceInitialized = false;
			// Runs whether the service was just launched or already running: up to ten probes with
			// 1000 ms after each failure, about 10 s. continue skips the break, so the loop ends
			// early only on success.
			for (int j = 0; j < 10; j++)
			{
				try
				{
					Mutex mutex = Mutex.OpenExisting("Fenlario_GNDeviceServiceInitialized", System.Security.AccessControl.MutexRights.ReadPermissions);
					mutex.Close();
					serviceInitialized = true;
				}
				catch (Exception)
				{
					Thread.Sleep(1000);
					continue;
				}
				break;
			}
			if (!serviceInitialized)
			{
				throw new FenlarioAPIException("Fenlario Device Service did not initialize. Timeout occurred");
			}
			try
			{
				IDictionary properties = new Hashtable();
				// A fresh GUID gives each Connect call its own pipe name for the callback channel.
				properties["portName"] = "HectorCallbackIPC_" + Guid.NewGuid().ToString();
				BinaryClientFormatterSinkProvider clientSinkProvider = new BinaryClientFormatterSinkProvider();
				BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
				// This server sink deserializes the calls the service makes back into this
				// process, such as the callbacks below.
				serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;
				FenlarioDeviceService.channel = new IpcChannel(properties, clientSinkProvider, serverSinkProvider);
				ChannelServices.RegisterChannel(FenlarioDeviceService.channel, false);
				Thread.Sleep(200);
				// Activator.GetObject only builds a proxy without contacting the service; the
				// first real remote call is AttachClient below.
				FenlarioDeviceService.serverInterface = (IDeviceService)Activator.GetObject(typeof(IDeviceService), "ipc://HectorIPC/FenlarioAPI_V1.rem");
				Thread.Sleep(200);
				if (isAliveHandler != null)
				{
					// The caller's delegate goes into a MarshalByRefObject helper, and the service
					// receives a delegate to the helper's method, so its callbacks travel back
					// over the channel to this process, where the helper invokes the caller's
					// delegate.
					FenlarioDeviceService.isAliveHelper = new IsAliveHelper();
					FenlarioDeviceService.isAliveHelper.IsAliveWrapper += new IsAliveHandler(isAliveHandler.Invoke);
					FenlarioDeviceService.localIsAliveHandler = new IsAliveHandler(FenlarioDeviceService.isAliveHelper.OnIsAlive);
				}
				if (shutdownNotificationHandler != null)
				{
					FenlarioDeviceService.shutdownEventHelper = new ShutdownEventHelper();
					FenlarioDeviceService.shutdownEventHelper.ShutdownWrapper += new ShutdownEventHandler(shutdownNotificationHandler.Invoke);
					FenlarioDeviceService.localShutdownEventHandler = new ShutdownEventHandler(FenlarioDeviceService.shutdownEventHelper.OnShutdown);
				}
				if (deviceAttachedHandler != null)
				{
					FenlarioDeviceService.deviceAttachedEventHelper = new DeviceAttachedEventHelper();
					FenlarioDeviceService.deviceAttachedEventHelper.DeviceAttachedWrapper += new DeviceAttachedEventHandler(deviceAttachedHandler.Invoke);
					FenlarioDeviceService.localDeviceAttachedEventHandler = new DeviceAttachedEventHandler(FenlarioDeviceService.deviceAttachedEventHelper.OnDeviceAttached);
				}
				if (deviceDetachedHandler != null)
				{
					FenlarioDeviceService.deviceDetachedEventHelper = new DeviceDetachedEventHelper();
					FenlarioDeviceService.deviceDetachedEventHelper.DeviceDetachedWrapper += new DeviceDetachedEventHandler(deviceDetachedHandler.Invoke);
					FenlarioDeviceService.localDeviceDetachedEventHandler = new DeviceDetachedEventHandler(FenlarioDeviceService.deviceDetachedEventHelper.OnDeviceDetached);
				}
				FenlarioDeviceService.connected = true;
				// Any failure here, including one raised by the service, lands in the catch below,
				// which resets connected.
				FenlarioDeviceService.clientHandle = FenlarioDeviceService.serverInterface.AttachClient(id, name, version, isSoftphone, FenlarioDeviceService.localIsAliveHandler, FenlarioDeviceService.localShutdownEventHandler, FenlarioDeviceService.localDeviceAttachedEventHandler, FenlarioDeviceService.localDeviceDetachedEventHandler);
			}
			catch (Exception innerException)
			{
				// Drops the callback delegates and unregisters the channel so a later Connect can
				// register a new one.
				FenlarioDeviceService.connected = false;
				FenlarioDeviceService.localDeviceAttachedEventHandler = null;
				FenlarioDeviceService.localDeviceDetachedEventHandler = null;
				FenlarioDeviceService.localIsAliveHandler = null;
				FenlarioDeviceService.localShutdownEventHandler = null;
				if (FenlarioDeviceService.channel != null)
				{
					ChannelServices.UnregisterChannel(FenlarioDeviceService.channel);
					FenlarioDeviceService.channel = null;
				}
				throw new FenlarioAPIException("Unable to connect to Fenlario Device Service", innerException);
			}
		}
		/// <summary>
		/// Does nothing when not connected. Errors from DetachClient and from unregistering the
		/// channel are swallowed, so the local state is always reset and connected ends false.
		/// </summary>
		public static void Disconnect()
		{
			if (!FenlarioDeviceService.connected)
			{
				return;
			}
			try
			{
				FenlarioDeviceService.localDeviceAttachedEventHandler = null;
				FenlarioDeviceService.localDeviceDetachedEventHandler = null;
				FenlarioDeviceService.localIsAliveHandler = null;
				FenlarioDeviceService.localShutdownEventHandler = null;
				// If this throws, serverInterface keeps its value, but connected becomes false
				// below, so no method uses it.
				FenlarioDeviceService.serverInterface.DetachClient(FenlarioDeviceService.clientHandle);
				FenlarioDeviceService.serverInterface = null;
			}
			catch (Exception)
			{
			}
			FenlarioDeviceService.clientHandle = -1;
			FenlarioDeviceService.deviceAttachedEventHelper = null;
			FenlarioDeviceService.deviceDetachedEventHelper = null;
			FenlarioDeviceService.isAliveHelper = null;
			FenlarioDeviceService.shutdownEventHelper = null;
			try
			{
				if (FenlarioDeviceService.channel != null)
				{
					ChannelServices.UnregisterChannel(FenlarioDeviceService.channel);
					FenlarioDeviceService.channel = null;
				}
			}
			catch (Exception)
			{
			}
			FenlarioDeviceService.connected = false;
		}
		/// <summary>
		/// Throws FenlarioAPIException when not connected; exceptions from the remote call pass
		/// through unwrapped.
		/// </summary>
		public static Version GetVersion()
		{
			if (!FenlarioDeviceService.connected)
			{
				throw new FenlarioAPIException("Not connected");
			}
			return FenlarioDeviceService.serverInterface.GetVersion();
		}
		public static void SetSoftphoneAvailable(bool available)
		{
			if (!FenlarioDeviceService.connected)
			{
				throw new FenlarioAPIException("Not connected");
			}
			FenlarioDeviceService.serverInterface.SetSoftphoneAvailable(FenlarioDeviceService.clientHandle, available);
		}
		public static void OpenDeviceServiceWindow()
		{
			if (!FenlarioDeviceService.connected)
			{
				throw new FenlarioAPIException("Not connected");
			}
			FenlarioDeviceService.serverInterface.OpenDeviceServiceWindow();
		}
		/// <summary>
		/// Wraps the service's IDevice for deviceHandle in a Device bound to this client's handle.
		/// </summary>
		public static Device OpenDevice(int deviceHandle)
		{
			if (!FenlarioDeviceService.connected)
			{
				throw new FenlarioAPIException("Not connected");
			}
			// Spins, yielding with Sleep(0), while Connect is between setting connected and
			// storing the handle from AttachClient; it never ends if OpenDevice is called on the
			// thread that is inside that AttachClient call.
			while (FenlarioDeviceService.clientHandle == -1)
			{
				Trace.WriteLine("FenbeLor.FenlarioDeviceService.OpenDevice(): clientHandle == -1");
				Thread.Sleep(0);
			}
			return new Device(FenlarioDeviceService.clientHandle, FenlarioDeviceService.serverInterface.OpenDevice(FenlarioDeviceService.clientHandle, deviceHandle));
		}
	}
	/// <summary>
	/// Receives the shutdown callback from the service and forwards it to the caller's handler.
	/// </summary>
	internal class ShutdownEventHelper : MarshalByRefObject
	{
		private ShutdownEventHandler eventDelegate;
		/// <summary>
		/// Lock-free add: combine with the current delegate and swap it in with CompareExchange; if
		/// another thread changed the field meanwhile, the returned value differs and the loop
		/// retries with it.
		/// </summary>
		public event ShutdownEventHandler ShutdownWrapper
		{
			add
			{
				ShutdownEventHandler shutdownEventHandler = this.eventDelegate;
				ShutdownEventHandler shutdownEventHandler2;
				do
				{
					shutdownEventHandler2 = shutdownEventHandler;
					ShutdownEventHandler value2 = (ShutdownEventHandler)Delegate.Combine(shutdownEventHandler2, value);
					shutdownEventHandler = Interlocked.CompareExchange<ShutdownEventHandler>(ref this.eventDelegate, value2, shutdownEventHandler2);
				}
				while (shutdownEventHandler != shutdownEventHandler2);
			}
			// Same retry loop as add, using Delegate.Remove.
			remove
			{
				ShutdownEventHandler shutdownEventHandler = this.eventDelegate;
				ShutdownEventHandler shutdownEventHandler2;
				do
				{
					shutdownEventHandler2 = shutdownEventHandler;
					ShutdownEventHandler value2 = (ShutdownEventHandler)Delegate.Remove(shutdownEventHandler2, value);
					shutdownEventHandler = Interlocked.CompareExchange<ShutdownEventHandler>(ref this.eventDelegate, value2, shutdownEventHandler2);
				}
				while (shutdownEventHandler != shutdownEventHandler2);
			}
		}
		/// <summary>
		/// Does nothing when no handler is subscribed.
		/// </summary>
		public void OnShutdown(bool serverIsShuttingDown)
		{
			if (this.eventDelegate != null)
			{
				this.eventDelegate(serverIsShuttingDown);
			}
		}
		/// <summary>
		/// A null lease means the remoting proxy the service holds for this object never expires
		/// while the client stays connected.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
	/// <summary>
	/// Forwards the service's liveness query to the caller's handler.
	/// </summary>
	internal class IsAliveHelper : MarshalByRefObject
	{
		private IsAliveHandler eventDelegate;
		public event IsAliveHandler IsAliveWrapper
		{
			add
			{
				IsAliveHandler isAliveHandler = this.eventDelegate;
				IsAliveHandler isAliveHandler2;
				do
				{
					isAliveHandler2 = isAliveHandler;
					IsAliveHandler value2 = (IsAliveHandler)Delegate.Combine(isAliveHandler2, value);
					isAliveHandler = Interlocked.CompareExchange<IsAliveHandler>(ref this.eventDelegate, value2, isAliveHandler2);
				}
				while (isAliveHandler != isAliveHandler2);
			}
			remove
			{
				IsAliveHandler isAliveHandler = this.eventDelegate;
				IsAliveHandler isAliveHandler2;
				do
				{
					isAliveHandler2 = isAliveHandler;
					IsAliveHandler value2 = (IsAliveHandler)Delegate.Remove(isAliveHandler2, value);
					isAliveHandler = Interlocked.CompareExchange<IsAliveHandler>(ref this.eventDelegate, value2, isAliveHandler2);
				}
				while (isAliveHandler != isAliveHandler2);
			}
		}
		/// <summary>
		/// Returns false when nothing is subscribed; with several subscribers the multicast call
		/// returns the last one's result.
		/// </summary>
		public bool OnIsAlive()
		{
			return this.eventDelegate != null && this.eventDelegate();
		}
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
	/// <summary>
	/// Forwards attach notifications from the service; used only when Connect received a
	/// deviceAttachedHandler.
	/// </summary>
	internal class DeviceAttachedEventHelper : MarshalByRefObject
	{
		private DeviceAttachedEventHandler eventDelegate;
		public event DeviceAttachedEventHandler DeviceAttachedWrapper
		{
			add
			{
				DeviceAttachedEventHandler deviceAttachedEventHandler = this.eventDelegate;
				DeviceAttachedEventHandler deviceAttachedEventHandler2;
				do
				{
					deviceAttachedEventHandler2 = deviceAttachedEventHandler;
					DeviceAttachedEventHandler value2 = (DeviceAttachedEventHandler)Delegate.Combine(deviceAttachedEventHandler2, value);
					deviceAttachedEventHandler = Interlocked.CompareExchange<DeviceAttachedEventHandler>(ref this.eventDelegate, value2, deviceAttachedEventHandler2);
				}
				while (deviceAttachedEventHandler != deviceAttachedEventHandler2);
			}
			remove
			{
				DeviceAttachedEventHandler deviceAttachedEventHandler = this.eventDelegate;
				DeviceAttachedEventHandler deviceAttachedEventHandler2;
				do
				{
					deviceAttachedEventHandler2 = deviceAttachedEventHandler;
					DeviceAttachedEventHandler value2 = (DeviceAttachedEventHandler)Delegate.Remove(deviceAttachedEventHandler2, value);
					deviceAttachedEventHandler = Interlocked.CompareExchange<DeviceAttachedEventHandler>(ref this.eventDelegate, value2, deviceAttachedEventHandler2);
				}
				while (deviceAttachedEventHandler != deviceAttachedEventHandler2);
			}
		}
		/// <summary>
		/// The struct arrives by value, so the handler gets its own copy.
		/// </summary>
		public void OnDeviceAttached(DeviceAttachedEventArgs e)
		{
			if (this.eventDelegate != null)
			{
				this.eventDelegate(e);
			}
		}
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
	/// <summary>
	/// Forwards detach notifications carrying only the device handle; used only when Connect
	/// received a deviceDetachedHandler.
	/// </summary>
	internal class DeviceDetachedEventHelper : MarshalByRefObject
	{
		private DeviceDetachedEventHandler eventDelegate;
		public event DeviceDetachedEventHandler DeviceDetachedWrapper
		{
			add
			{
				DeviceDetachedEventHandler deviceDetachedEventHandler = this.eventDelegate;
				DeviceDetachedEventHandler deviceDetachedEventHandler2;
				do
				{
					deviceDetachedEventHandler2 = deviceDetachedEventHandler;
					DeviceDetachedEventHandler value2 = (DeviceDetachedEventHandler)Delegate.Combine(deviceDetachedEventHandler2, value);
					deviceDetachedEventHandler = Interlocked.CompareExchange<DeviceDetachedEventHandler>(ref this.eventDelegate, value2, deviceDetachedEventHandler2);
				}
				while (deviceDetachedEventHandler != deviceDetachedEventHandler2);
			}
			remove
			{
				DeviceDetachedEventHandler deviceDetachedEventHandler = this.eventDelegate;
				DeviceDetachedEventHandler deviceDetachedEventHandler2;
				do
				{
					deviceDetachedEventHandler2 = deviceDetachedEventHandler;
					DeviceDetachedEventHandler value2 = (DeviceDetachedEventHandler)Delegate.Remove(deviceDetachedEventHandler2, value);
					deviceDetachedEventHandler = Interlocked.CompareExchange<DeviceDetachedEventHandler>(ref this.eventDelegate, value2, deviceDetachedEventHandler2);
				}
				while (deviceDetachedEventHandler != deviceDetachedEventHandler2);
			}
		}
		public void OnDeviceDetached(int deviceHandle)
		{
			if (this.eventDelegate != null)
			{
				this.eventDelegate(deviceHandle);
			}
		}
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
	/// <summary>
	/// Same forwarding pattern for parameter change events, with ParameterEventArgs passed through
	/// unchanged.
	/// </summary>
	internal class ParameterEventHelper : MarshalByRefObject
	{
		private ParameterEventHandler eventDelegate;
		public event ParameterEventHandler ParameterChangedWrapper
		{
			add
			{
				ParameterEventHandler parameterEventHandler = this.eventDelegate;
				ParameterEventHandler parameterEventHandler2;
				do
				{
					parameterEventHandler2 = parameterEventHandler;
					ParameterEventHandler value2 = (ParameterEventHandler)Delegate.Combine(parameterEventHandler2, value);
					parameterEventHandler = Interlocked.CompareExchange<ParameterEventHandler>(ref this.eventDelegate, value2, parameterEventHandler2);
				}
				while (parameterEventHandler != parameterEventHandler2);
			}
			remove
			{
				ParameterEventHandler parameterEventHandler = this.eventDelegate;
				ParameterEventHandler parameterEventHandler2;
				do
				{
					parameterEventHandler2 = parameterEventHandler;
					ParameterEventHandler value2 = (ParameterEventHandler)Delegate.Remove(parameterEventHandler2, value);
					parameterEventHandler = Interlocked.CompareExchange<ParameterEventHandler>(ref this.eventDelegate, value2, parameterEventHandler2);
				}
				while (parameterEventHandler != parameterEventHandler2);
			}
		}
		public void OnParameterChanged(ParameterEventArgs e)
		{
			if (this.eventDelegate != null)
			{
				this.eventDelegate(e);
			}
		}
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
	/// <summary>
	/// Same forwarding pattern for transfer progress callbacks.
	/// </summary>
	internal class ProgressEventHelper : MarshalByRefObject
	{
		private ProgressEventHandler eventDelegate;
		public event ProgressEventHandler ProgressWrapper
		{
			add
			{
				ProgressEventHandler progressEventHandler = this.eventDelegate;
				ProgressEventHandler progressEventHandler2;
				do
				{
					progressEventHandler2 = progressEventHandler;
					ProgressEventHandler value2 = (ProgressEventHandler)Delegate.Combine(progressEventHandler2, value);
					progressEventHandler = Interlocked.CompareExchange<ProgressEventHandler>(ref this.eventDelegate, value2, progressEventHandler2);
				}
				while (progressEventHandler != progressEventHandler2);
			}
			remove
			{
				ProgressEventHandler progressEventHandler = this.eventDelegate;
				ProgressEventHandler progressEventHandler2;
				do
				{
					progressEventHandler2 = progressEventHandler;
					ProgressEventHandler value2 = (ProgressEventHandler)Delegate.Remove(progressEventHandler2, value);
					progressEventHandler = Interlocked.CompareExchange<ProgressEventHandler>(ref this.eventDelegate, value2, progressEventHandler2);
				}
				while (progressEventHandler != progressEventHandler2);
			}
		}
		/// <summary>
		/// Returns true when nothing is subscribed, unlike OnIsAlive, which returns false in that
		/// case; otherwise the handler's result goes back to the caller.
		/// </summary>
		public bool OnProgress(int percent, int bytesDone, int totalBytes, TransferStatus status)
		{
			return this.eventDelegate == null || this.eventDelegate(percent, bytesDone, totalBytes, status);
		}
		/// <summary>
		/// Null lease so the proxy the service holds for this helper does not expire while it is in
		/// use.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
