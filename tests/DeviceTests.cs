/*
 * xUnit tests that use a Session to reach the simulated headset (handle 1) and its child (handle
 * 2). Each test runs inside its own using block. They cover identity and picture, locking between
 * two clients, parameter discovery and round trips, argument checks, typed service errors, event
 * delivery and listener replacement. A second client comes from OpenAsOtherClient, which returns a
 * raw IDevice and that client's handle, so calls made on it pass the handle explicitly.
 */
using System;
using System.Collections.Generic;
using FenbeLor.Stubs;
using Xunit;

namespace FenbeLor.Tests
{
	public class DeviceTests
	{
		/// <summary>
		/// These ids must match the ones the StandInDevice constructor gives its six table entries.
		/// </summary>
		private const int Mute = 1;
		private const int RingerVolume = 2;
		private const int DisplayName = 3;
		private const int Firmware = 4;
		private const int Redial = 5;
		private const int BatteryLevel = 6;

		[Fact]
		public void OpenedDeviceShowsItsIdentityAndPicture()
		{
			using (Session session = new Session())
			{
				Assert.Equal(1, session.Device.DeviceHandle);
				Assert.Equal("FL-H100", session.Device.ProductId);
				Assert.Equal("Fenlario Headset", session.Device.ProductName);
				Assert.Equal("1.2.0", session.Device.FirmwareVersion);
				// The headset's thumbnail is a 32 by 32 PNG built in its constructor. The child is
				// created without one, so its Picture is null.
				Assert.Equal(32, session.Device.Picture.Width);
			}
		}

		[Fact]
		public void ChildDeviceOpensWithoutPicture()
		{
			using (Session session = new Session())
			{
				Device child = session.Device.OpenChildDevice(2);
				Assert.Equal("Fenlario Audio Shoe", child.ProductName);
				Assert.Null(child.Picture);
				child.Close();
			}
		}

		[Fact]
		public void LockKeepsOtherClientsOut()
		{
			using (Session session = new Session())
			{
				int other;
				IDevice otherDevice = session.OpenAsOtherClient(out other);
				// The lock starts free (0), so this client takes it and the other is refused.
				// After Unlock resets it to 0 the roles swap. SetParameter then reaches
				// CheckWrite, which throws DeviceNotLockedException carrying device handle 1.
				Assert.True(session.Device.Lock());
				Assert.False(otherDevice.Lock(other));
				session.Device.Unlock();
				Assert.True(otherDevice.Lock(other));
				Assert.False(session.Device.Lock());
				DeviceNotLockedException e = Assert.Throws<DeviceNotLockedException>(() => session.Device.SetParameter(Mute, true));
				Assert.Equal(1, e.DeviceHandle);
				otherDevice.Unlock(other);
			}
		}

		[Fact]
		public void CloseReleasesTheLockAndCanBeRepeated()
		{
			using (Session session = new Session())
			{
				int other;
				IDevice otherDevice = session.OpenAsOtherClient(out other);
				Assert.True(session.Device.Lock());
				// Close unlocks only when this client is the holder, and removing absent listener
				// keys does nothing, so the second Close has no effect.
				session.Device.Close();
				session.Device.Close();
				Assert.True(otherDevice.Lock(other));
			}
		}

		[Fact]
		public void ParametersCanBeDiscovered()
		{
			using (Session session = new Session())
			{
				Device device = session.Device;
				Assert.True(device.IsParameterSupported(Mute));
				Assert.False(device.IsParameterSupported(99));
				// The device constructor adds exactly six parameters.
				Assert.Equal(6, device.GetSupportedParameters().Length);
				ParameterAttributes attributes = device.GetParameterAttributes(BatteryLevel);
				Assert.Equal(DataType.Integer, attributes.dataType);
				Assert.Equal(AccessMode.ReadOnly, attributes.access);
				Assert.Equal(RingerVolume, device.GetParameterIdFromName("RingerVolume"));
				Assert.Equal("DisplayName", device.GetParameterNameFromId(DisplayName));
				int minValue;
				int maxValue;
				device.GetIntegerParameterRange(RingerVolume, out minValue, out maxValue);
				Assert.Equal(0, minValue);
				Assert.Equal(10, maxValue);
				Assert.Equal(16, device.GetStringParameterMaxLength(DisplayName));
				Assert.Equal(4096, device.GetBinaryMaxSize(Firmware));
			}
		}

		[Fact]
		public void ParametersAreWrittenAndReadBack()
		{
			using (Session session = new Session())
			{
				Device device = session.Device;
				// Every value lies within its limits: 7 is within 0 to 10, and "Desk" is 4 of at
				// most 16 characters.
				device.SetParameter(Mute, true);
				device.SetParameter(RingerVolume, 7);
				device.SetParameter(DisplayName, "Desk");
				Assert.True(device.GetBooleanParameter(Mute));
				Assert.Equal(7, device.GetIntegerParameter(RingerVolume));
				Assert.Equal("Desk", device.GetStringParameter(DisplayName));
				// StandInDevice.SetParameters picks each data type from the runtime type of the
				// value: bool, int, then string.
				device.SetParameters(new int[] { Mute, RingerVolume, DisplayName }, new object[] { false, 3, "Home" });
				Assert.False(device.GetBooleanParameter(Mute));
				Assert.Equal(3, device.GetIntegerParameter(RingerVolume));
				Assert.Equal("Home", device.GetStringParameter(DisplayName));
			}
		}

		[Fact]
		public void ArgumentsAreCheckedBeforeTheService()
		{
			using (Session session = new Session())
			{
				Device device = session.Device;
				// The test expects these exceptions from Device, with the named parameter. The
				// ArgumentException message is compared exactly.
				Assert.Equal("parameterIds", Assert.Throws<ArgumentNullException>(() => device.SetParameters(null, new object[0])).ParamName);
				Assert.Equal("values", Assert.Throws<ArgumentNullException>(() => device.SetParameters(new int[0], null)).ParamName);
				Assert.Equal("parameterIds.Length != values.Length", Assert.Throws<ArgumentException>(() => device.SetParameters(new int[] { Mute }, new object[0])).Message);
				Assert.Equal("data", Assert.Throws<ArgumentNullException>(() => device.SetParameter(Firmware, null, null)).ParamName);
				Assert.Equal("parameterEventHandler", Assert.Throws<ArgumentNullException>(() => device.SetParameterEventListener(null)).ParamName);
				Assert.Equal("deviceAttachedEventHandler", Assert.Throws<ArgumentNullException>(() => device.SetDeviceAttachedDetachedEventListeners(null, delegate { })).ParamName);
				Assert.Equal("deviceDetachedEventHandler", Assert.Throws<ArgumentNullException>(() => device.SetDeviceAttachedDetachedEventListeners(delegate { }, null)).ParamName);
			}
		}

		[Fact]
		public void ServiceErrorsArriveTyped()
		{
			using (Session session = new Session())
			{
				// BatteryLevel is ReadOnly, so CheckWrite throws with device handle 1 and
				// parameter id 6. The test expects that type and both properties to reach the
				// caller.
				ParameterAccessViolationException e = Assert.Throws<ParameterAccessViolationException>(() => session.Device.SetParameter(BatteryLevel, 50));
				Assert.Equal(1, e.DeviceHandle);
				Assert.Equal(BatteryLevel, e.ParameterId);
			}
		}

		[Fact]
		public void CommandReachesOtherClients()
		{
			using (Session session = new Session())
			{
				int other;
				List<int> told = new List<int>();
				// Store skips the listener whose key is the writing client. Only the other
				// client's listener fires, and it fires for a Void command too, even though no
				// value changes.
				session.OpenAsOtherClient(out other).SetParameterEventListener(other, delegate(ParameterEventArgs e) { told.Add(e.parameterId); });
				session.Device.SendCommand(Redial);
				Assert.Equal(new int[] { Redial }, told.ToArray());
			}
		}

		[Fact]
		public void BinaryParametersTransferWithProgress()
		{
			using (Session session = new Session())
			{
				Device device = session.Device;
				List<int> percents = new List<int>();
				byte[] data = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
				// Transfer runs four steps: percent step×25 and bytes 8×step/4, that is 2, 4, 6
				// and 8.
				device.SetParameter(Firmware, data, delegate(int percent, int bytesDone, int totalBytes, TransferStatus status) { percents.Add(percent); return true; });
				Assert.Equal(new int[] { 25, 50, 75, 100 }, percents.ToArray());
				Assert.Equal(data, device.GetBinaryParameter(Firmware, null));
				device.SetParameter(Firmware, new byte[] { 9 }, null);
				percents.Clear();
				Assert.Equal(new byte[] { 9 }, device.GetBinaryParameter(Firmware, delegate(int percent, int bytesDone, int totalBytes, TransferStatus status) { percents.Add(percent); return true; }));
				Assert.Equal(4, percents.Count);
				// A false return is ignored on the TransferCompleted step, so {5} is stored.
				device.SetParameter(Firmware, new byte[] { 5 }, delegate(int percent, int bytesDone, int totalBytes, TransferStatus status) { return status == TransferStatus.TransferOngoing; });
				Assert.Equal(new byte[] { 5 }, device.GetBinaryParameter(Firmware, null));
				// At step 2 the percent is 50 and the status is still ongoing, so false stops the
				// transfer and {5} remains.
				device.SetParameter(Firmware, new byte[] { 6 }, delegate(int percent, int bytesDone, int totalBytes, TransferStatus status) { return percent < 50; });
				Assert.Equal(new byte[] { 5 }, device.GetBinaryParameter(Firmware, null));
			}
		}

		[Fact]
		public void ParameterListenerIsReplacedAndCleared()
		{
			using (Session session = new Session())
			{
				List<string> told = new List<string>();
				session.Device.SetParameterEventListener(delegate(ParameterEventArgs e) { told.Add("first " + e.newValue); });
				// ChangeOnDevice stores with changedBy 0. Client handles start at 1, so every
				// listener is told.
				session.Service.Headset.ChangeOnDevice(RingerVolume, 4);
				// Listeners are keyed by client handle, so this replaces the first one. After the
				// clear below, the change to 8 reaches nobody.
				session.Device.SetParameterEventListener(delegate(ParameterEventArgs e) { told.Add("second " + e.newValue); });
				session.Service.Headset.ChangeOnDevice(RingerVolume, 6);
				session.Device.ClearParameterEventListener();
				session.Service.Headset.ChangeOnDevice(RingerVolume, 8);
				Assert.Equal(new string[] { "first 4", "second 6" }, told.ToArray());
			}
		}

		[Fact]
		public void AttachDetachListenersAreToldAndCleared()
		{
			using (Session session = new Session())
			{
				List<string> told = new List<string>();
				session.Device.SetDeviceAttachedDetachedEventListeners(delegate(DeviceAttachedEventArgs e) { told.Add("attached " + e.productId); }, delegate(int deviceHandle) { told.Add("detached " + deviceHandle); });
				// Only listeners set on the device are recorded here. The detached event carries
				// the headset's handle, 1, and the second unplug, made after the clear, records
				// nothing.
				session.Service.UnplugHeadset();
				session.Service.PlugInHeadset();
				session.Device.ClearDeviceAttachedDetachedEventListeners();
				session.Service.UnplugHeadset();
				Assert.Equal(new string[] { "detached 1", "attached FL-H100" }, told.ToArray());
			}
		}

		[Fact]
		public void SoftphoneCapabilitiesReachTheDevice()
		{
			using (Session session = new Session())
			{
				// The flags are kept on the headset, and the service exposes them through its
				// Headset property.
				session.Device.SetSoftphoneCapabilities(SoftphoneCapabilityFlags.MuteUnmuteMicrophone | SoftphoneCapabilityFlags.CallerId);
				Assert.Equal(SoftphoneCapabilityFlags.MuteUnmuteMicrophone | SoftphoneCapabilityFlags.CallerId, session.Service.Headset.SoftphoneCapabilities);
			}
		}
	}
}
