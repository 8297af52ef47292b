using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using FenbeLor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenbeLor.Tests
{
	public class ServiceTests
	{
		[Fact]
		public void ConnectChecksItsArguments()
		{
			Version version = new Version(1, 0);
			IsAliveHandler alive = delegate { return true; };
			ShutdownEventHandler shutdown = delegate { };
			Assert.Equal("name", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), null, version, false, false, alive, shutdown, null, null)).ParamName);
			Assert.Equal("version", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), "t", null, false, false, alive, shutdown, null, null)).ParamName);
			Assert.Equal("isAliveHandler", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), "t", version, false, false, null, shutdown, null, null)).ParamName);
			Assert.Equal("shutdownNotificationHandler", Assert.Throws<ArgumentNullException>(() => FenlarioDeviceService.Connect(Guid.NewGuid(), "t", version, false, false, alive, null, null, null)).ParamName);
		}

		[Fact]
		public void ServiceCallsNeedAConnection()
		{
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
			foreach (Exception original in exceptions)
			{
				BinaryFormatter formatter = new BinaryFormatter();
				MemoryStream stream = new MemoryStream();
				formatter.Serialize(stream, original);
				stream.Position = 0;
				Exception copy = (Exception)formatter.Deserialize(stream);
				Assert.IsType(original.GetType(), copy);
				Assert.Equal(original.Message, copy.Message);
				SerializationInfo info = new SerializationInfo(copy.GetType(), new FormatterConverter());
				copy.GetObjectData(info, new StreamingContext());
				foreach (SerializationEntry entry in info)
				{
					if (entry.Name == "deviceHandle" || entry.Name == "parameterId" || entry.Name == "clientHandle")
					{
						int expected = entry.Name == "parameterId" ? 7 : entry.Name == "clientHandle" ? 5 : 3;
						Assert.Equal(expected, (int)entry.Value);
					}
				}
			}
		}
	}
}
