/*
 * Sets up a connected client for a test. The constructor starts a StandInService and connects
 * through FenlarioDeviceService with handlers that record each notification in Told. It then waits
 * up to five seconds for the attach notification and opens the announced device handle. Dispose
 * closes the device, disconnects and stops the service, in that order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FenbeLor.Stubs;
using Xunit;

namespace FenbeLor.Tests
{
	/// <summary>
	/// Starts the stand-in service, connects as an application does and opens the announced headset.
	/// </summary>
	internal class Session : IDisposable
	{
		public StandInService Service;
		public Device Device;
		/// <summary>
		/// Entries such as "attached 1" or "shutdown True", kept in arrival order for tests to
		/// compare.
		/// </summary>
		public List<string> Told = new List<string>();
		public int AttachedHandle = -1;
		public ManualResetEvent Attached = new ManualResetEvent(false);

		public Session()
		{
			Service = StandInService.Start();
			Connect();
			// The attached handler has to set AttachedHandle before OpenDevice can use it.
			Assert.True(Attached.WaitOne(5000));
			Device = FenlarioDeviceService.OpenDevice(AttachedHandle);
		}

		public void Connect()
		{
			FenlarioDeviceService.Connect(Guid.NewGuid(), "tests", new Version(1, 0), true, false,
				delegate { Told.Add("alive"); return true; },
				delegate(bool serverIsShuttingDown) { Told.Add("shutdown " + serverIsShuttingDown); },
				delegate(DeviceAttachedEventArgs e) { AttachedHandle = e.deviceHandle; Told.Add("attached " + e.deviceHandle); Attached.Set(); },
				delegate(int deviceHandle) { Told.Add("detached " + deviceHandle); });
		}

		/// <summary>
		/// Opens the headset for a second client attached straight to the stand-in.
		/// </summary>
		public IDevice OpenAsOtherClient(out int otherHandle)
		{
			otherHandle = Service.AttachClient(Guid.NewGuid(), "other", new Version(1, 0), false, delegate { return true; }, delegate { }, null, null);
			return Service.OpenDevice(otherHandle, AttachedHandle);
		}

		public void Dispose()
		{
			if (Device != null)
			{
				Device.Close();
			}
			FenlarioDeviceService.Disconnect();
			// Null when a test has already stopped the service itself.
			if (Service != null)
			{
				Service.Stop();
			}
		}
	}
}
