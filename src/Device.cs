using System;
using System.IO;
using System.Drawing;

namespace FenbeLor
{
	/// <summary>
	/// A Fenlario hardware device.
	/// <para>
	/// Every device instance can be opened an unlimited number of times simultaneously.
	/// The first time the device is used a new handle is allocated, which can then be used exclusively
	/// by the client all subsequent uses of the same device.
	/// Note that any configuration changes made only apply directly to the device instance itself and
	/// not to previously opened instances with the same device handle.
	/// </para>
	/// </summary>
	public class Device
	{
		/// <summary>
		/// The handle ID of the client
		/// </summary>
		private int						clientHandle;
		/// <summary>
		/// The device interface
		/// </summary>
		private IDevice					deviceInterface;
		/// <summary>
		/// The device attached event handler
		/// </summary>
		private DeviceAttachedEventHandler localDeviceAttachedEventHandler;
		/// <summary>
		/// The device detached event handler
		/// </summary>
		private DeviceDetachedEventHandler localDeviceDetachedEventHandler;
		/// <summary>
		/// The parameter changed event handler
		/// </summary>
		private ParameterEventHandler	localParameterEventHandler;
		/// <summary>
		/// The parameter event helper
		/// </summary>
		private ParameterEventHelper	parameterEventHelper;
		/// <summary>
		/// The device attached event helper
		/// </summary>
		private DeviceAttachedEventHelper deviceAttachedEventHelper;
		/// <summary>
		/// The device detached event helper
		/// </summary>
		private DeviceDetachedEventHelper deviceDetachedEventHelper;
		

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal Device (int clientHandle, IDevice deviceInterface)
		{
			// The client handle is kept per instance and passed on every call that changes state,
			// registers listeners, locks or closes. The device interface only identifies which
			// device those calls reach.
			this.clientHandle = clientHandle;
			this.deviceInterface = deviceInterface;
		}


		/// <summary>
		/// The unique ID of this device, which should be used for any exclusive operations.
		/// </summary>
		public int DeviceHandle
		{
			get
			{
				// This is read from the device interface on every access rather than cached.
				// Instances opened for the same device report the same handle even when their
				// client handles differ.
				return deviceInterface.DeviceHandle;
			}
		}


		/// <summary>
		/// The identifier representing the product type of this device.
		/// </summary>
		public string ProductId
		{
			get
			{
				return deviceInterface.ProductId;
			}
		}


		/// <summary>
		/// The official Fenlario name of this product.
		/// </summary>
		public string ProductName
		{
			get
			{
				return deviceInterface.ProductName;
			}
		}


		/// <summary>
		/// The firmware version of this particular device.
		/// </summary>
		public string FirmwareVersion
		{
			get
			{
				return deviceInterface.FirmwareVersion;
			}
		}


		/// <summary>
		/// Gets a still image of the device. The image should not show any indication of the
		/// current state of the device in order to be generic so it can be used at all times.
		/// </summary>
		public Bitmap Picture
		{
			get 
			{
				Bitmap bitmap = null;
						
				// An empty or null array is treated like a missing picture, so the property
				// returns null instead of throwing.
				byte[] data = deviceInterface.GetThumbnailImageData();

				if (data != null && data.Length > 0)
				{
					try
					{
						// The stream is not disposed here. A Bitmap built from a stream reads from
						// that stream for as long as the bitmap lives, so closing it early would
						// break later drawing or saving.
						MemoryStream ms = new MemoryStream(data);
						// Any decoding failure falls through to the null return. Callers must
						// always be ready for a null picture.
						bitmap = new Bitmap(ms);
					}
					catch (Exception)
					{
						// silently ignore as new devices may unfortunately not wear the thumbnails yet
					}
				}			

				return bitmap; 
			}
		}


		/// <summary>
		/// Set an event listener to receive notifications whenever any of the parameters are changed unexpectedly.
		/// There can only be one listener per local device handle, so this method will overwrite any previous event
		/// listener for this device.
		/// </summary>
		/// <param name="parameterEventHandler">The listener.</param>
		public void SetParameterEventListener (ParameterEventHandler parameterEventHandler)
		{
			// A null handler is rejected before anything is replaced. The listener that is already
			// registered stays in place.
			if (parameterEventHandler == null)
			{
				throw new ArgumentNullException("parameterEventHandler");
			}

			// A fresh helper is created on every call. The previous helper and its subscriber are
			// dropped, which is how a second call replaces the first listener instead of adding a
			// second one.
			parameterEventHelper = new ParameterEventHelper();
			// The delegate handed to the device interface points at the helper, not at the
			// caller's handler. Keeping it in a field holds a reference to it for as long as the
			// listener is registered.
			localParameterEventHandler = new ParameterEventHandler(parameterEventHelper.OnParameterChanged);
			// The caller's handler is wrapped through Invoke, so the helper's event owns its own
			// delegate that targets the caller's.
			parameterEventHelper.ParameterChangedWrapper += new ParameterEventHandler(parameterEventHandler.Invoke);
			// The listener is registered under the client handle. Other instances of the same
			// device with different client handles keep their own listeners.
			deviceInterface.SetParameterEventListener(clientHandle, localParameterEventHandler);
		}


		/// <summary>
		/// Remove any active event listeners for parameter changes made on this local device handle.
		/// </summary>
		public void ClearParameterEventListener ()
		{
			// The remote listener is removed first, then the local delegate is released. The
			// helper field is left as it was until the next Set call or Close.
			deviceInterface.ClearParameterEventListener(clientHandle);
			localParameterEventHandler = null;
		}


		/// <summary>
		/// Set device attached and detached event listeners to receive notifications of new device installations and
		/// connections. There can only be one listeners per local device handle, so this method will overwrite any
		/// previous event listeners for this device.
		/// </summary>
		/// <param name="deviceAttachedEventHandler">The event handler for device attachment.</param>
		/// <param name="deviceDetachedEventHandler">The event handler for device detachment.</param>
		public void SetDeviceAttachedDetachedEventListeners (DeviceAttachedEventHandler deviceAttachedEventHandler, DeviceDetachedEventHandler deviceDetachedEventHandler)
		{
			// Both handlers are checked before any helper is built. A partial registration, with
			// attach set but detach missing, can therefore never happen.
			if (deviceAttachedEventHandler == null)
			{
				throw new ArgumentNullException("deviceAttachedEventHandler");
			}

			if (deviceDetachedEventHandler == null)
			{
				throw new ArgumentNullException("deviceDetachedEventHandler");
			}

			// This follows the same wrapping pattern as the parameter listener. A new helper per
			// call replaces both earlier listeners at once.
			deviceAttachedEventHelper = new DeviceAttachedEventHelper();
			deviceAttachedEventHelper.DeviceAttachedWrapper += new DeviceAttachedEventHandler(deviceAttachedEventHandler.Invoke);
			localDeviceAttachedEventHandler = new DeviceAttachedEventHandler(deviceAttachedEventHelper.OnDeviceAttached);

			deviceDetachedEventHelper = new DeviceDetachedEventHelper();
			deviceDetachedEventHelper.DeviceDetachedWrapper += new DeviceDetachedEventHandler(deviceDetachedEventHandler.Invoke);
			localDeviceDetachedEventHandler = new DeviceDetachedEventHandler(deviceDetachedEventHelper.OnDeviceDetached);

			// Attach and detach are always registered together, in one call, under this client
			// handle.
			deviceInterface.SetDeviceAttachedDetachedEventListeners(clientHandle, localDeviceAttachedEventHandler, localDeviceDetachedEventHandler);
		}


		/// <summary>
		/// Remove the device attached and detached event listeners.
		/// </summary>
		public void ClearDeviceAttachedDetachedEventListeners ()
		{
			// Both listeners are removed together. There is no way to clear only one of them.
			deviceInterface.ClearDeviceAttachedDetachedEventListeners(clientHandle);

			localDeviceAttachedEventHandler = null;
			localDeviceDetachedEventHandler = null;
		}


		/// <summary>
		/// Opens a device that is connected to the headset, i.e. an audio shoe.
		/// </summary>
		/// <param name="deviceHandle">The handle of the child device to open.</param>
		public Device OpenChildDevice(int deviceHandle)
		{
			// The child shares this instance's client handle. Locks, listeners and Close on the
			// child are therefore issued under the same client handle as the parent.
			IDevice childDevice = deviceInterface.OpenChildDevice(deviceHandle);

			return new Device(clientHandle, childDevice);	
		}


		/// <summary>
		/// Close an open device, i.e. free up the native resources
		/// </summary>
		public void Close()
		{
			// Close never throws. Errors from the remote close are swallowed, so the local
			// references below are always released.
			try
			{
				// After a first Close the interface is null, so calling Close again sends nothing
				// to the device.
				if (deviceInterface != null)
				{
					deviceInterface.Close(clientHandle);
				}
			}
			catch (Exception)
			{
			}

			// Other members still use this field after Close. Any call other than Close on a
			// closed instance therefore dereferences null.
			deviceInterface					= null;
			parameterEventHelper			= null;
			localParameterEventHandler		= null;
			localDeviceAttachedEventHandler = null;
			localDeviceDetachedEventHandler = null;
		}


		/// <summary>
		/// Locks the device preventing other clients from using it.
		/// </summary>
		/// <returns>true if the operation succeeded, false if the device is already locked</returns>
		public bool Lock()
		{
			// A false return means the device is already locked. Other clients then get
			// DeviceBusyException or DeviceNotLockedException when they try to change it.
			return deviceInterface.Lock(clientHandle);
		}


		/// <summary>
		/// Unlocks the device making it available to other clients.
		/// </summary>
		public void Unlock()
		{
			deviceInterface.Unlock(clientHandle);
		}


		/// <summary>
		/// Returns true if a certain parameter can be configured.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>true, if configurable, false otherwise</returns>
		public bool IsParameterSupported(int parameterId)
		{
			return deviceInterface.IsParameterSupported(parameterId);
		}


		/// <summary>
		/// Returns an array of ParameterAttributes - one for each parameter ID that this device supports.
		/// </summary>
		/// <returns>an ParameterAttributes representing the supported parameters</returns>
		public ParameterAttributes[] GetSupportedParameters()
		{
			return deviceInterface.GetSupportedParameters();
		}


		/// <summary>
		/// Returns a ParameterAttributes object representing the attributes of a certain parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>a ParameterAttributes</returns>
		public ParameterAttributes GetParameterAttributes(int parameterId)
		{
			return deviceInterface.GetParameterAttributes(parameterId);
		}


		/// <summary>
		/// Returns a parameter ID based on a name.
		/// </summary>
		/// <param name="name">the name</param>
		/// <returns>the parameter ID</returns>
		public int GetParameterIdFromName(string name)
		{
			return deviceInterface.GetParameterIdFromName(name);
		}


		/// <summary>
		/// Returns a parameter name based on ID.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>a parameter name</returns>
		public string GetParameterNameFromId(int parameterId)
		{
			return deviceInterface.GetParameterNameFromId(parameterId);
		}


		/// <summary>
		/// Set the local softphone capabilities on the system and call control parameters.
		/// </summary>
		/// <param name="flags">softphone capability flags</param>
		public void SetSoftphoneCapabilities(SoftphoneCapabilityFlags flags)
		{
			deviceInterface.SetSoftphoneCapabilities(flags);
		}


		/// <summary>
		/// Sends a command to the device, i.e. invokes a parameter function.
		/// </summary>
		/// <param name="parameterId">the ID of the parameter to send</param>
		public void SendCommand(int parameterId)
		{
			// Commands and all setters carry the client handle, so lock ownership can be checked
			// against it. Getters pass only the parameter ID.
			deviceInterface.SendCommand(clientHandle, parameterId);
		}


		/// <summary>
		/// Sets a parameter to a certain boolean value.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <param name="value">the boolean value</param>
		public void SetParameter(int parameterId, bool value)
		{
			deviceInterface.SetParameter(clientHandle, parameterId, value);
		}


		/// <summary>
		/// Sets a parameter to a certain int value.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <param name="value">the int value</param>
		public void SetParameter(int parameterId, int value)
		{
			deviceInterface.SetParameter(clientHandle, parameterId, value);
		}


		/// <summary>
		/// Sets a parameter to a certain string value.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <param name="value">the string value</param>
		public void SetParameter(int parameterId, string value)
		{
			deviceInterface.SetParameter(clientHandle, parameterId, value);
		}


		/// <summary>
		/// Sets a parameter to a byte array, e.g. used for firmware upgrade parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <param name="data">the byte array</param>
		/// <param name="progressEvent">progress event</param>
		public void SetParameter(int parameterId, byte[] data, ProgressEventHandler progressEvent)
		{
			// Null data is rejected here. An empty array is passed through to the device interface
			// unchanged.
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (progressEvent != null)
			{
				// The caller's handler is attached only for the duration of the transfer. Removing
				// it afterwards stops any late callbacks from the helper from reaching the caller.
				ProgressEventHelper progressEventHelper = new ProgressEventHelper();
				ProgressEventHandler handler = new ProgressEventHandler(progressEvent.Invoke);
				progressEventHelper.ProgressWrapper += handler;
				ProgressEventHandler localProgressEventHandler = new ProgressEventHandler(progressEventHelper.OnProgress);
				// This call blocks until the transfer returns. Progress callbacks arrive through
				// the helper while it runs.
				deviceInterface.SetParameter(clientHandle, parameterId, data, localProgressEventHandler);
				progressEventHelper.ProgressWrapper -= handler;				
			}
			else
			{
				// Without a handler, null is passed so that no progress callback is set up at all.
				deviceInterface.SetParameter(clientHandle, parameterId, data, null);
			}
		}
        

		/// <summary>
		/// Sets a series of parameters to certain values, e.g. used to set an
		/// audio device (described by a series of parameters) to default.
		/// </summary>
		/// <param name="parameterIds">the list of parameter IDs</param>
		/// <param name="values">the list of values</param>
		public void SetParameters(int[] parameterIds, object[] values)
		{
			// IDs and values are paired by index: values[i] is written to parameterIds[i]. Each
			// value's runtime type must match the type of its parameter.
			if (parameterIds == null)
			{
				throw new ArgumentNullException("parameterIds");
			}

			if (values == null)
			{
				throw new ArgumentNullException("values");
			}

			// Arrays of different lengths would leave parameters without values. They are rejected
			// before anything is sent to the device. Two empty arrays pass this check.
			if (parameterIds.Length != values.Length)
			{
				throw new ArgumentException("parameterIds.Length != values.Length");
			}

			deviceInterface.SetParameters(clientHandle, parameterIds, values);
		}


		/// <summary>
		/// Returns the boolean value of a certain parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>the boolean value</returns>
		public bool GetBooleanParameter(int parameterId)
		{
			return deviceInterface.GetBooleanParameter(parameterId);
		}


		/// <summary>
		/// Returns the integer value of a certain parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>the integer value</returns>
		public int GetIntegerParameter(int parameterId)
		{
			return deviceInterface.GetIntegerParameter(parameterId);
		}


		/// <summary>
		/// Returns the string value of a certain parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>the string value</returns>
		public string GetStringParameter(int parameterId)
		{
			return deviceInterface.GetStringParameter(parameterId);
		}


		/// <summary>
		/// Returns the byte array of a certain parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <param name="progressEvent">progress event</param>
		/// <returns>the byte array</returns>
		public byte[] GetBinaryParameter(int parameterId, ProgressEventHandler progressEvent)
		{
			byte[] data;

			if (progressEvent != null)
			{
				// Same attach, transfer, detach sequence as the binary setter. The handler sees
				// progress only while this read runs.
				ProgressEventHelper progressEventHelper = new ProgressEventHelper();
				ProgressEventHandler handler = new ProgressEventHandler(progressEvent.Invoke);
				progressEventHelper.ProgressWrapper += handler;
				ProgressEventHandler localProgressEventHandler = new ProgressEventHandler(progressEventHelper.OnProgress);
				data = deviceInterface.GetBinaryParameter(parameterId, localProgressEventHandler);
				progressEventHelper.ProgressWrapper -= handler;
			}
			else
			{
				data = deviceInterface.GetBinaryParameter(parameterId, null);
			}

			// The array is returned as the device interface produced it. No null or length check
			// is done here.
			return data;
		}


		/// <summary>
		/// Returns the range of an integer parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <param name="maxValue">the maximum value</param>
		/// <param name="minValue">the minimum value</param>
		public void GetIntegerParameterRange(int parameterId, out int minValue, out int maxValue)
		{
			// Note the order: minimum first, then maximum. The param tags above list them the
			// other way round.
			deviceInterface.GetIntegerParameterRange(parameterId, out minValue, out maxValue);
		}


		/// <summary>
		/// Returns the maximum string length of a certain string parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>the maximum string length</returns>
		public int GetStringParameterMaxLength(int parameterId)
		{
			return deviceInterface.GetStringParameterMaxLength(parameterId);
		}


		/// <summary>
		/// Returns the maximum byte array size of a certain binary parameter.
		/// </summary>
		/// <param name="parameterId">the parameter ID</param>
		/// <returns>the maximum byte array size</returns>
		public int GetBinaryMaxSize(int parameterId)
		{
			return deviceInterface.GetBinaryMaxSize(parameterId);
		}
	}
}
