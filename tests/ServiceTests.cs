/*
 * Tests the static FenlarioDeviceService client API against a StandInService. They cover
 * null-argument checks on Connect, the "Not connected" error when no connection is open, binary
 * serialization round trips of the exception types, connection rules around the registry key and
 * reconnecting, and calls and notifications that pass between client and service. Parallel test
 * runs are switched off for the assembly, since the tests share FenlarioDeviceService's static
 * connection and the registry key. Session builds and tears down a connection around most tests.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using FenbeLor;
using FenbeLor.Stubs;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenbeLor.Tests
{
	public class ServiceTests
	{
		/// <summary>
		/// Full hive-qualified path, as Registry.GetValue and SetValue expect; the cleanup in
		/// ConnectRules deletes the same key by a path relative to LocalMachine.
		/// </summary>
		private const string ServiceKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Fenlario\\Fenlario PC Suite";

		[Fact]
		public void ConnectChecksItsArguments()
		{
			Version version = new Version(1, 0);
			IsAliveHandler alive = delegate { return true; };
			ShutdownEventHandler shutdown = delegate { };
			// Each call passes null in exactly one required argument, and ParamName must name that
			// argument; the attach and detach handlers may be null throughout.
			Assert.Equal("name", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), null, version, false, false, alive, shutdown, null, null)).ParamName);
			Assert.Equal("version", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), "t", null, false, false, alive, shutdown, null, null)).ParamName);
			Assert.Equal("isAliveHandler", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), "t", version, false, false, null, shutdown, null, null)).ParamName);
			Assert.Equal("shutdownNotificationHandler", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), "t", version, false, false, alive, null, null, null)).ParamName);
		}

		[Fact]
		public void ServiceCallsNeedAConnection()
		{
			// Expects no live connection; the tests that connect end with Disconnect.
			Assert.Equal("Not connected", Assert.Throws<FenlarioAPIException>(() => FenlarioDeviceService.GetVersion()).Message);
			Assert.Equal("Not connected", Assert.Throws<FenlarioAPIException>(() => FenlarioDeviceService.SetSoftphoneAvailable(true)).Message);
			Assert.Equal("Not connected", Assert.Throws<FenlarioAPIException>(() => FenlarioDeviceService.OpenDeviceServiceWindow()).Message);
			Assert.Equal("Not connected", Assert.Throws<FenlarioAPIException>(() => FenlarioDeviceService.OpenDevice(1)).Message);
		}

		[Fact]
		public void ExceptionsKeepTheirFieldsAcrossSerialization()
		{
			Exception[] exceptions = new Exception[]
			{
				new FenlarioAPIException("api"),
				new UnsupportedParameterException(7, "unsupported"),
				new ParameterAccessViolationException(3, 7, "access"),
				new ParameterTypeMismatchException(3, 7, "type"),
				new ParameterValueOutOfRangeException(3, 7, "range"),
				new InvalidDeviceHandleException(3, "invalid"),
				new DeviceAlreadyOpenException(3, "open"),
				new ClientHandleAlreadyInUseException(5, "client"),
				new DeviceNotLockedException(3, "not locked"),
				new DeviceBusyException(3, "busy"),
				new TransferErrorException(3, 7, "transfer"),
				new DeviceDetachedException(3, "detached"),
				new HeadsetNotConnectedException(3, "headset"),
				new FenbeLor.TimeoutException(3, "timeout"),
				new DeviceAccessDeniedException(3, 7, "denied")
			};
			// The constructor arguments use 3 for device handles, 7 for parameter ids and 5 for
			// the client handle, so each field name maps to one expected value.
			foreach (Exception original in exceptions)
			{
				BinaryFormatter formatter = new BinaryFormatter();
				MemoryStream stream = new MemoryStream();
				formatter.Serialize(stream, original);
				// Rewinds so Deserialize reads from the start of what Serialize just wrote.
				stream.Position = 0;
				Exception copy = (Exception)formatter.Deserialize(stream);
				Assert.IsType(original.GetType(), copy);
				Assert.Equal(original.Message, copy.Message);
				// Reads back the fields the deserialized copy writes out; only the three named
				// entries are checked, and an exception that writes none of them is checked on
				// type and message alone.
				SerializationInfo info = new SerializationInfo(copy.GetType(), new FormatterConverter());
				copy.GetObjectData(info, new StreamingContext());
				foreach (SerializationEntry entry in info)
				{
					if (entry.Name == "deviceHandle" || entry.Name == "parameterId" || entry.Name == "clientHandle")
					{
						// For example, TransferErrorException(3, 7, ...) should yield deviceHandle
						// 3 and parameterId 7, and ClientHandleAlreadyInUseException(5, ...)
						// should yield clientHandle 5.
						int expected = entry.Name == "parameterId" ? 7 : entry.Name == "clientHandle" ? 5 : 3;
						Assert.Equal(expected, (int)entry.Value);
					}
				}
			}
		}

		/// <summary>
		/// Connects as client "t" with no attach or detach handlers; startServer selects whether
		/// Connect may try to launch the service from the registry key.
		/// </summary>
		private static void ConnectPlain(bool startServer)
		{
			FenlarioDeviceService.Connect(Guid.NewGuid(), "t", new Version(1, 0), false, startServer, delegate { return true; }, delegate { }, null, null);
		}

		[Fact]
		public void ConnectRules()
		{
			Assert.Equal("Fenlario Device Service is not running", Assert.Throws<FenlarioAPIException>(() => ConnectPlain(false)).Message);
			// The key must be absent here so that the next attempt reports the missing key.
			Assert.Null(Registry.GetValue(ServiceKey, "ServerExecutable", null));
			Assert.Equal("Unable to start Fenlario Device Service - registry key missing", Assert.Throws<FenlarioAPIException>(() => ConnectPlain(true)).Message);
			try
			{
				// A path that does not exist, so Connect echoes it in the not-found message.
				Registry.SetValue(ServiceKey, "ServerExecutable", "/nonexistent/FenlarioDeviceService.exe");
				Assert.Equal("Fenlario Device Service executable not found (/nonexistent/FenlarioDeviceService.exe)", Assert.Throws<FenlarioAPIException>(() => ConnectPlain(true)).Message);
			}
			finally
			{
				// Runs even on failure so later runs again find the key missing; passing false
				// avoids an exception when the subtree is already gone.
				Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Fenlario", false);
			}
			using (Session session = new Session())
			{
				// The Session constructor has already connected, so a second Connect from the same
				// client is refused.
				Assert.Equal("Only one server connection per client is allowed", Assert.Throws<FenlarioAPIException>(() => session.Connect()).Message);
				FenlarioDeviceService.Disconnect();
				Assert.Throws<FenlarioAPIException>(() => FenlarioDeviceService.GetVersion());
				// Reset first so that the wait below only sees the attach notification from this
				// new connection.
				session.Attached.Reset();
				session.Connect();
				Assert.True(session.Attached.WaitOne(5000));
				Assert.Equal(session.Service.GetVersion(), FenlarioDeviceService.GetVersion());
			}
			// Disconnected after the service stopped, then connected again to a restarted one: a device
			// opened from the attached handler, told before Connect returns, takes the new client handle.
			bool handlerFirst = false;
			// The outcome depends on thread timing, so the scenario repeats up to 20 times until
			// the attached handler runs once before Connect returns.
			for (int attempt = 0; attempt < 20 && !handlerFirst; attempt++)
			{
				StandInService service = StandInService.Start();
				ConnectPlain(false);
				service.Stop();
				FenlarioDeviceService.Disconnect();
				service = StandInService.Start();
				// A second client attached directly to the restarted service, used below to test
				// who holds the device lock.
				int other = service.AttachClient(Guid.NewGuid(), "other", new Version(1, 0), false, delegate { return true; }, delegate { }, null, null);
				bool returned = false;
				ManualResetEvent locked = new ManualResetEvent(false);
				// The handler sets handlerFirst only if returned is still false, meaning Connect
				// has not yet come back.
				FenlarioDeviceService.Connect(Guid.NewGuid(), "t", new Version(1, 0), false, false, delegate { return true; }, delegate { },
					delegate(DeviceAttachedEventArgs e) { handlerFirst = !returned; FenlarioDeviceService.OpenDevice(e.deviceHandle).Lock(); locked.Set(); }, null);
				returned = true;
				Assert.True(locked.WaitOne(5000));
				// The other client cannot lock device 1, which shows that the lock taken inside
				// the handler counts for the test client.
				Assert.False(service.OpenDevice(other, 1).Lock(other));
				FenlarioDeviceService.Disconnect();
				service.Stop();
			}
		}

		[Fact]
		public void ServiceCallsReachTheService()
		{
			using (Session session = new Session())
			{
				Assert.Equal(new Version(1, 0, 0, 0), FenlarioDeviceService.GetVersion());
				// Looks up the handle of the client named "tests", the name Session connects with.
				int handle = session.Service.ClientHandleOf("tests");
				FenlarioDeviceService.SetSoftphoneAvailable(true);
				Assert.True(session.Service.IsSoftphoneAvailable(handle));
				FenlarioDeviceService.SetSoftphoneAvailable(false);
				Assert.False(session.Service.IsSoftphoneAvailable(handle));
				FenlarioDeviceService.OpenDeviceServiceWindow();
				Assert.True(session.Service.WindowOpened);
			}
		}

		[Fact]
		public void ServiceNotificationsReachTheirHandlers()
		{
			using (Session session = new Session())
			{
				Assert.Equal(1, session.AttachedHandle);
				Assert.True(session.Service.AskIsAlive(session.Service.ClientHandleOf("tests")));
				session.Service.UnplugHeadset();
				session.Service.PlugInHeadset();
				// Stopping the service sends the shutdown notification; setting Service to null
				// keeps Dispose from stopping it a second time.
				session.Service.Stop();
				session.Service = null;
				// Expected order: attach on connect, the alive query, detach on unplug, attach
				// again on plug-in, then shutdown with serverIsShuttingDown true.
				Assert.Equal(new string[] { "attached 1", "alive", "detached 1", "attached 1", "shutdown True" }, session.Told.ToArray());
			}
		}
	}
}
