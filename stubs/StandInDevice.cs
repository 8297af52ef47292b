// Stand-in for the Fenlario Device Service: a simulated device (a headset or its audio shoe) with a small
// parameter table. Values are kept per device; locks and listeners are kept per client handle.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FenbeLor.Stubs
{
	/// <summary>
	/// A simulated device of the stand-in service.
	/// </summary>
	public class StandInDevice : MarshalByRefObject, IDevice
	{
		/// <summary>
		/// A parameter of the table, with its value and limits.
		/// </summary>
		private class Parameter
		{
			public ParameterAttributes attributes;
			public object defaultValue;
			public object value;
			public int minimum;
			public int maximum;
		}

		private int deviceHandle;
		private string productId;
		private string productName;
		private string firmwareVersion;
		private byte[] thumbnail;
		private List<Parameter> parameters = new List<Parameter>();
		private int lockHolder;
		private Dictionary<int, ParameterEventHandler> parameterListeners = new Dictionary<int, ParameterEventHandler>();
		private Dictionary<int, DeviceAttachedEventHandler> attachedListeners = new Dictionary<int, DeviceAttachedEventHandler>();
		private Dictionary<int, DeviceDetachedEventHandler> detachedListeners = new Dictionary<int, DeviceDetachedEventHandler>();
		private SoftphoneCapabilityFlags softphoneCapabilities;

		/// <summary>
		/// Creates a device, with a blank placeholder thumbnail when it has one.
		/// </summary>
		public StandInDevice(int deviceHandle, string productId, string productName, string firmwareVersion, bool hasThumbnail)
		{
			this.deviceHandle = deviceHandle;
			this.productId = productId;
			this.productName = productName;
			this.firmwareVersion = firmwareVersion;
			if (hasThumbnail)
			{
				Bitmap bitmap = new Bitmap(32, 32);
				MemoryStream stream = new MemoryStream();
				bitmap.Save(stream, ImageFormat.Png);
				thumbnail = stream.ToArray();
			}
			Add(1, "Mute", DataType.Boolean, AccessMode.ReadWrite, false, 0, 0);
			Add(2, "RingerVolume", DataType.Integer, AccessMode.ReadWrite, 5, 0, 10);
			Add(3, "DisplayName", DataType.String, AccessMode.ReadWrite, "Fenlario", 0, 16);
			Add(4, "Firmware", DataType.Binary, AccessMode.ReadWrite, new byte[0], 0, 4096);
			Add(5, "Redial", DataType.Void, AccessMode.WriteOnly, null, 0, 0);
			Add(6, "BatteryLevel", DataType.Integer, AccessMode.ReadOnly, 80, 0, 100);
		}

		private void Add(int id, string name, DataType dataType, AccessMode access, object defaultValue, int minimum, int maximum)
		{
			Parameter parameter = new Parameter();
			parameter.attributes.id = id;
			parameter.attributes.name = name;
			parameter.attributes.uiName = name;
			parameter.attributes.dataType = dataType;
			parameter.attributes.access = access;
			parameter.attributes.isAbsolute = true;
			parameter.defaultValue = defaultValue;
			parameter.value = defaultValue;
			parameter.minimum = minimum;
			parameter.maximum = maximum;
			parameters.Add(parameter);
		}


		/// <summary>
		/// The child device (the audio shoe), null when there is none.
		/// </summary>
		internal StandInDevice Child;

		/// <summary>
		/// The softphone capabilities a client last set.
		/// </summary>
		public SoftphoneCapabilityFlags SoftphoneCapabilities
		{
			get { return softphoneCapabilities; }
		}

		/// <summary>
		/// The device handle.
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}

		/// <summary>
		/// The product identifier.
		/// </summary>
		public string ProductId
		{
			get { return productId; }
		}

		/// <summary>
		/// The product name.
		/// </summary>
		public string ProductName
		{
			get { return productName; }
		}

		/// <summary>
		/// The firmware version.
		/// </summary>
		public string FirmwareVersion
		{
			get { return firmwareVersion; }
		}


		/// <summary>
		/// Host's part: a parameter changed on the device itself; every client's listener is told.
		/// </summary>
		public void ChangeOnDevice(int parameterId, object value)
		{
			Store(0, Find(parameterId), value);
		}

		internal DeviceAttachedEventArgs AttachedEventArgs()
		{
			DeviceAttachedEventArgs e = new DeviceAttachedEventArgs();
			e.deviceHandle = deviceHandle;
			e.productId = productId;
			e.productName = productName;
			e.firmwareVersion = firmwareVersion;
			return e;
		}

		internal void TellAttached()
		{
			foreach (DeviceAttachedEventHandler listener in new List<DeviceAttachedEventHandler>(attachedListeners.Values))
			{
				listener(AttachedEventArgs());
			}
		}

		internal void TellDetached()
		{
			foreach (DeviceDetachedEventHandler listener in new List<DeviceDetachedEventHandler>(detachedListeners.Values))
			{
				listener(deviceHandle);
			}
		}


		/// <summary>
		/// Locks the device for a client; false while another client holds it.
		/// </summary>
		public bool Lock(int clientHandle)
		{
			if (lockHolder != 0 && lockHolder != clientHandle)
			{
				return false;
			}
			lockHolder = clientHandle;
			return true;
		}

		/// <summary>
		/// Releases a client's lock.
		/// </summary>
		public void Unlock(int clientHandle)
		{
			if (lockHolder == clientHandle)
			{
				lockHolder = 0;
			}
		}

		/// <summary>
		/// The thumbnail image data, null when the device has none.
		/// </summary>
		public byte[] GetThumbnailImageData()
		{
			return thumbnail;
		}

		/// <summary>
		/// True when the table holds the parameter.
		/// </summary>
		public bool IsParameterSupported(int parameterId)
		{
			return Lookup(parameterId) != null;
		}

		/// <summary>
		/// The attributes of every parameter of the table.
		/// </summary>
		public ParameterAttributes[] GetSupportedParameters()
		{
			List<ParameterAttributes> attributes = new List<ParameterAttributes>();
			foreach (Parameter parameter in parameters)
			{
				attributes.Add(parameter.attributes);
			}
			return attributes.ToArray();
		}

		/// <summary>
		/// The attributes of a parameter.
		/// </summary>
		public ParameterAttributes GetParameterAttributes(int parameterId)
		{
			return Find(parameterId).attributes;
		}

		/// <summary>
		/// The ID of a parameter from its name.
		/// </summary>
		public int GetParameterIdFromName(string name)
		{
			foreach (Parameter parameter in parameters)
			{
				if (parameter.attributes.name == name)
				{
					return parameter.attributes.id;
				}
			}
			throw new UnsupportedParameterException(-1, "Unknown parameter name " + name);
		}

		/// <summary>
		/// The name of a parameter from its ID.
		/// </summary>
		public string GetParameterNameFromId(int parameterId)
		{
			return Find(parameterId).attributes.name;
		}

		/// <summary>
		/// Keeps the softphone capabilities.
		/// </summary>
		public void SetSoftphoneCapabilities(SoftphoneCapabilityFlags flags)
		{
			softphoneCapabilities = flags;
		}

		/// <summary>
		/// Sends a command (a parameter of type Void).
		/// </summary>
		public void SendCommand(int clientHandle, int parameterId)
		{
			Store(clientHandle, CheckWrite(clientHandle, parameterId, DataType.Void, null), null);
		}

		/// <summary>
		/// Sets a boolean parameter.
		/// </summary>
		public void SetParameter(int clientHandle, int parameterId, bool value)
		{
			Store(clientHandle, CheckWrite(clientHandle, parameterId, DataType.Boolean, value), value);
		}

		/// <summary>
		/// Sets an integer parameter.
		/// </summary>
		public void SetParameter(int clientHandle, int parameterId, int value)
		{
			Store(clientHandle, CheckWrite(clientHandle, parameterId, DataType.Integer, value), value);
		}

		/// <summary>
		/// Sets a string parameter.
		/// </summary>
		public void SetParameter(int clientHandle, int parameterId, string value)
		{
			Store(clientHandle, CheckWrite(clientHandle, parameterId, DataType.String, value), value);
		}

		/// <summary>
		/// Sets a binary parameter, reporting progress; nothing is kept when the handler stops the transfer before it completes.
		/// </summary>
		public void SetParameter(int clientHandle, int parameterId, byte[] data, ProgressEventHandler progressEvent)
		{
			Parameter parameter = CheckWrite(clientHandle, parameterId, DataType.Binary, data);
			if (Transfer(data.Length, progressEvent))
			{
				Store(clientHandle, parameter, data);
			}
		}

		/// <summary>
		/// Sets several parameters, each by the type of its value.
		/// </summary>
		public void SetParameters(int clientHandle, int[] parameterIds, object[] values)
		{
			for (int i = 0; i < parameterIds.Length; i++)
			{
				DataType dataType = DataType.Void;
				if (values[i] is bool)
				{
					dataType = DataType.Boolean;
				}
				else if (values[i] is int)
				{
					dataType = DataType.Integer;
				}
				else if (values[i] is string)
				{
					dataType = DataType.String;
				}
				else if (values[i] is byte[])
				{
					dataType = DataType.Binary;
				}
				Store(clientHandle, CheckWrite(clientHandle, parameterIds[i], dataType, values[i]), values[i]);
			}
		}

		/// <summary>
		/// Reads a boolean parameter.
		/// </summary>
		public bool GetBooleanParameter(int parameterId)
		{
			return (bool)Find(parameterId, DataType.Boolean).value;
		}

		/// <summary>
		/// Reads an integer parameter.
		/// </summary>
		public int GetIntegerParameter(int parameterId)
		{
			return (int)Find(parameterId, DataType.Integer).value;
		}

		/// <summary>
		/// Reads a string parameter.
		/// </summary>
		public string GetStringParameter(int parameterId)
		{
			return (string)Find(parameterId, DataType.String).value;
		}

		/// <summary>
		/// Reads a binary parameter, reporting progress; null when the handler stops the transfer before it completes.
		/// </summary>
		public byte[] GetBinaryParameter(int parameterId, ProgressEventHandler progressEvent)
		{
			byte[] data = (byte[])Find(parameterId, DataType.Binary).value;
			return Transfer(data.Length, progressEvent) ? data : null;
		}

		/// <summary>
		/// The default value of a parameter.
		/// </summary>
		public object GetParameterDefaultValue(int parameterId)
		{
			return Find(parameterId).defaultValue;
		}

		/// <summary>
		/// The range of an integer parameter.
		/// </summary>
		public void GetIntegerParameterRange(int parameterId, out int minValue, out int maxValue)
		{
			Parameter parameter = Find(parameterId, DataType.Integer);
			minValue = parameter.minimum;
			maxValue = parameter.maximum;
		}

		/// <summary>
		/// The maximum length of a string parameter.
		/// </summary>
		public int GetStringParameterMaxLength(int parameterId)
		{
			return Find(parameterId, DataType.String).maximum;
		}

		/// <summary>
		/// The maximum size of a binary parameter.
		/// </summary>
		public int GetBinaryMaxSize(int parameterId)
		{
			return Find(parameterId, DataType.Binary).maximum;
		}

		/// <summary>
		/// Keeps a client's parameter listener, replacing its earlier one.
		/// </summary>
		public void SetParameterEventListener(int clientHandle, ParameterEventHandler parameterEventHandler)
		{
			parameterListeners[clientHandle] = parameterEventHandler;
		}

		/// <summary>
		/// Drops a client's parameter listener.
		/// </summary>
		public void ClearParameterEventListener(int clientHandle)
		{
			parameterListeners.Remove(clientHandle);
		}

		/// <summary>
		/// Keeps a client's attached and detached listeners, replacing its earlier ones.
		/// </summary>
		public void SetDeviceAttachedDetachedEventListeners(int clientHandle, DeviceAttachedEventHandler deviceAttachedEventHandler, DeviceDetachedEventHandler deviceDetachedEventHandler)
		{
			attachedListeners[clientHandle] = deviceAttachedEventHandler;
			detachedListeners[clientHandle] = deviceDetachedEventHandler;
		}

		/// <summary>
		/// Drops a client's attached and detached listeners.
		/// </summary>
		public void ClearDeviceAttachedDetachedEventListeners(int clientHandle)
		{
			attachedListeners.Remove(clientHandle);
			detachedListeners.Remove(clientHandle);
		}

		/// <summary>
		/// Opens the child device by its handle.
		/// </summary>
		public IDevice OpenChildDevice(int deviceHandle)
		{
			if (Child == null || Child.DeviceHandle != deviceHandle)
			{
				throw new InvalidDeviceHandleException(deviceHandle, "No child device has this handle");
			}
			return Child;
		}

		/// <summary>
		/// Closes the device for a client, releasing its lock and listeners.
		/// </summary>
		public void Close(int clientHandle)
		{
			Unlock(clientHandle);
			ClearParameterEventListener(clientHandle);
			ClearDeviceAttachedDetachedEventListeners(clientHandle);
		}

		/// <summary>
		/// The device lives as long as the service.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}


		private Parameter Lookup(int parameterId)
		{
			foreach (Parameter parameter in parameters)
			{
				if (parameter.attributes.id == parameterId)
				{
					return parameter;
				}
			}
			return null;
		}

		private Parameter Find(int parameterId)
		{
			Parameter parameter = Lookup(parameterId);
			if (parameter == null)
			{
				throw new UnsupportedParameterException(parameterId, "Unsupported parameter " + parameterId);
			}
			return parameter;
		}

		private Parameter Find(int parameterId, DataType dataType)
		{
			Parameter parameter = Find(parameterId);
			if (parameter.attributes.dataType != dataType)
			{
				throw new ParameterTypeMismatchException(deviceHandle, parameterId, "Parameter " + parameterId + " is of type " + parameter.attributes.dataType);
			}
			return parameter;
		}

		private Parameter CheckWrite(int clientHandle, int parameterId, DataType dataType, object value)
		{
			Parameter parameter = Find(parameterId, dataType);
			if (parameter.attributes.access != AccessMode.ReadWrite && parameter.attributes.access != AccessMode.WriteOnly)
			{
				throw new ParameterAccessViolationException(deviceHandle, parameterId, "Parameter " + parameterId + " cannot be written");
			}
			if (lockHolder != 0 && lockHolder != clientHandle)
			{
				throw new DeviceNotLockedException(deviceHandle, "The device is locked by another client");
			}
			int size = 0;
			if (value is int)
			{
				size = (int)value;
			}
			else if (value is string)
			{
				size = ((string)value).Length;
			}
			else if (value is byte[])
			{
				size = ((byte[])value).Length;
			}
			if (dataType != DataType.Boolean && dataType != DataType.Void && (size < parameter.minimum || size > parameter.maximum))
			{
				throw new ParameterValueOutOfRangeException(deviceHandle, parameterId, "Value out of range for parameter " + parameterId);
			}
			return parameter;
		}

		private void Store(int changedBy, Parameter parameter, object value)
		{
			if (parameter.attributes.dataType != DataType.Void)
			{
				parameter.value = value;
			}
			ParameterEventArgs e = new ParameterEventArgs();
			e.deviceHandle = deviceHandle;
			e.parameterId = parameter.attributes.id;
			e.parameterName = parameter.attributes.name;
			e.isAbsolute = parameter.attributes.isAbsolute;
			e.newValue = parameter.value;
			e.deviceAvailable = true;
			foreach (KeyValuePair<int, ParameterEventHandler> listener in new List<KeyValuePair<int, ParameterEventHandler>>(parameterListeners))
			{
				if (listener.Key != changedBy)
				{
					listener.Value(e);
				}
			}
		}

		private static bool Transfer(int totalBytes, ProgressEventHandler progressEvent)
		{
			for (int step = 1; step <= 4; step++)
			{
				TransferStatus status = step == 4 ? TransferStatus.TransferCompleted : TransferStatus.TransferOngoing;
				if (progressEvent != null && !progressEvent(step * 25, totalBytes * step / 4, totalBytes, status) && status == TransferStatus.TransferOngoing)
				{
					return false;
				}
			}
			return true;
		}
	}
}
