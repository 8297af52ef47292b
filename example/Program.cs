/*
 * Runs the library once from start to finish. StandInService.Start publishes the service and its
 * mutexes before Connect is called. Connect registers four callbacks, and the attached one hands
 * over the announced device handle. That device is then opened and inspected, each supported
 * parameter is read according to its data type, and RingerVolume is written while the device is
 * locked. Teardown runs in reverse order: unlock, close, disconnect, then stop the service.
 */
using System;
using System.Drawing;
using System.Threading;
using FenbeLor;
using FenbeLor.Stubs;

namespace FenbeLor.Example
{
	/// <summary>
	/// One short run of the library as an application uses it, against the stand-in device service.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Starts the stand-in, connects, uses the announced device, then disconnects and stops the stand-in.
		/// </summary>
		public static void Main()
		{
			StandInService service = StandInService.Start();
			// Stays -1 until the attached callback sets it.
			int announcedHandle = -1;
			ManualResetEvent announced = new ManualResetEvent(false);
			FenlarioDeviceService.Connect(Guid.NewGuid(), "FenbeLor example", new Version(1, 0), true, false,
				delegate { return true; },
				delegate(bool serverIsShuttingDown) { Console.WriteLine("Shutdown: " + serverIsShuttingDown); },
				delegate(DeviceAttachedEventArgs e)
				{
					Console.WriteLine("Attached: " + e.productName + " (handle " + e.deviceHandle + ")");
					announcedHandle = e.deviceHandle;
					announced.Set();
				},
				delegate(int deviceHandle) { Console.WriteLine("Detached: handle " + deviceHandle); });
			Console.WriteLine("Service version: " + FenlarioDeviceService.GetVersion());
			// AttachClient queues the attached callback on a thread-pool thread, so Main blocks
			// here for up to five seconds waiting for it.
			announced.WaitOne(5000);

			Device device = FenlarioDeviceService.OpenDevice(announcedHandle);
			Console.WriteLine("Device " + device.DeviceHandle + ": " + device.ProductId + ", " + device.ProductName + ", firmware " + device.FirmwareVersion);
			Bitmap picture = device.Picture;
			Console.WriteLine("Picture: " + (picture == null ? "none" : picture.Width + "x" + picture.Height));
			foreach (ParameterAttributes parameter in device.GetSupportedParameters())
			{
				string value = "";
				// Void parameters such as Redial match no branch, so their value stays empty.
				if (parameter.dataType == DataType.Boolean)
				{
					value = device.GetBooleanParameter(parameter.id).ToString();
				}
				else if (parameter.dataType == DataType.Integer)
				{
					value = device.GetIntegerParameter(parameter.id).ToString();
				}
				else if (parameter.dataType == DataType.String)
				{
					value = device.GetStringParameter(parameter.id);
				}
				else if (parameter.dataType == DataType.Binary)
				{
					// With a null handler, Transfer reports no progress and the whole stored array
					// comes back.
					value = device.GetBinaryParameter(parameter.id, null).Length + " bytes";
				}
				Console.WriteLine("  " + parameter.id + " " + parameter.name + ": " + parameter.dataType + ", " + parameter.access + " " + value);
			}

			// RingerVolume has range 0 to 10 in the device table, so the 8 written below passes
			// the range check.
			int volume = device.GetParameterIdFromName("RingerVolume");
			// Lock fails only while another client holds the device.
			Console.WriteLine("Lock: " + device.Lock());
			device.SetParameter(volume, 8);
			Console.WriteLine("RingerVolume set to 8, read back " + device.GetIntegerParameter(volume));
			device.Unlock();
			device.Close();

			FenlarioDeviceService.Disconnect();
			service.Stop();
			Console.WriteLine("Done");
		}
	}
}
