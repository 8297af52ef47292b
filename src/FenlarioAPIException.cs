using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace FenbeLor
{

	/// <summary>
	/// Exception thrown when there is an error in the Fenlario API.
	/// </summary>
	[Serializable()]
	public class FenlarioAPIException : ApplicationException
	{
		/// <summary>
		/// Create instance of FenlarioAPIException
		/// </summary>
		public FenlarioAPIException() : base()
		{
		}
		

		/// <summary>
		/// Create instance of FenlarioAPIException
		/// </summary>
		/// <param name="message">exception message</param>
		public FenlarioAPIException(string message) : base(message)
		{
		}


		/// <summary>
		/// Create instance of FenlarioAPIException
		/// </summary>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public FenlarioAPIException(string message, Exception innerException) : base(message, innerException)
		{
		}


		/// <summary>
		/// Create instance of FenlarioAPIException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
			[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
			public FenlarioAPIException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}


		/// <summary>
		/// Represent instance of FenlarioAPIException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base class writes the message and inner exception. Subclasses must call it
			// before adding their own fields.
			base.GetObjectData(info, context);
		}
	}


	/// <summary>
	/// Exception thrown when trying to access a parameter that is not supported.
	/// </summary>
	[Serializable()]
	public class UnsupportedParameterException : FenlarioAPIException
	{
		/// <summary>
		/// The parameter ID
		/// </summary>
		private int parameterId;


		/// <summary>
		/// Create instance of UnsupportedParameterException
		/// </summary>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		public UnsupportedParameterException(int parameterId, string message) : base(message)
		{
			// The parameter ID is kept for callers and is written out by GetObjectData under the
			// key "parameterId".
			this.parameterId = parameterId;
		}
		

		/// <summary>
		/// Create instance of UnsupportedParameterException
		/// </summary>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public UnsupportedParameterException(int parameterId, string message, Exception innerException) : base(message, innerException)
		{
			this.parameterId = parameterId;
		}


		/// <summary>
		/// Create instance of UnsupportedParameterException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public UnsupportedParameterException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The key read here must match the one written in GetObjectData. Renaming either side
			// breaks deserialization with a SerializationException.
			this.parameterId = info.GetInt32("parameterId");
		}


		/// <summary>
		/// Represent instance of UnsupportedParameterException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// This writes the value read back by the serialization constructor. A payload without
			// the key fails to deserialize.
			info.AddValue("parameterId", this.parameterId);
		}
	

		/// <summary>
		/// Gets the parameter ID of the parameter
		/// </summary>
		public int ParameterId
		{
			get { return parameterId; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to configure a parameter without access or setting a value without
	/// obtaining the device lock.
	/// </summary>
	[Serializable()]
	public class ParameterAccessViolationException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;
		/// <summary>
		/// The parameter ID 
		/// </summary>
		private int parameterId;
		
		/// <summary>
		/// Create instance of ParameterAccessViolationException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		public ParameterAccessViolationException(int deviceHandle, int parameterId, string message) : base(message)
		{
			// The handle recorded here is the local device handle, not the client handle.
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		
		
		/// <summary>
		/// Create instance of ParameterAccessViolationException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public ParameterAccessViolationException(int deviceHandle, int parameterId, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}

		/// <summary>
		/// Create instance of ParameterAccessViolationException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public ParameterAccessViolationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Both keys must exist in the payload. Each one is read back with the same name and
			// the same Int32 type it was written with.
			this.deviceHandle = info.GetInt32("deviceHandle");
			this.parameterId = info.GetInt32("parameterId");
		}


		/// <summary>
		/// Represent instance of ParameterAccessViolationException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The write order does not matter to SerializationInfo. The names are what must match
			// the constructor.
			info.AddValue("deviceHandle", this.deviceHandle);
			info.AddValue("parameterId", this.parameterId);
		}

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
		
		
		/// <summary>
		/// Gets the parameter ID of the parameter
		/// </summary>
		public int ParameterId
		{
			get { return parameterId; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to configure a parameter with the wrong type. 
	/// </summary>
	[Serializable()]
	public class ParameterTypeMismatchException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;
		/// <summary>
		/// The parameter ID
		/// </summary>
		private int parameterId;
		


		/// <summary>
		/// Create instance of ParameterTypeMismatchException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		public ParameterTypeMismatchException(int deviceHandle, int parameterId, string message) : base(message)
		{
			// Both the handle and the parameter ID are stored and serialized. Only the parameter
			// ID has a public property.
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		

		/// <summary>
		/// Create instance of ParameterTypeMismatchException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public ParameterTypeMismatchException(int deviceHandle, int parameterId, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		

		/// <summary>
		/// Create instance of ParameterTypeMismatchException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public ParameterTypeMismatchException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The serialization constructor restores both fields even though only ParameterId can
			// be read from outside.
			this.deviceHandle = info.GetInt32("deviceHandle");
			this.parameterId = info.GetInt32("parameterId");
		}

		/// <summary>
		/// Represent instance of ParameterTypeMismatchException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The device handle travels with the exception across serialization, keeping the
			// payload in the same shape as the other device and parameter exceptions.
			info.AddValue("deviceHandle", this.deviceHandle);
			info.AddValue("parameterId", this.parameterId);
		}
	

		/// <summary>
		/// Gets the parameter ID of the parameter
		/// </summary>
		public int ParameterId
		{
			get { return parameterId; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to configure a parameter with a value out of range.
	/// </summary>
	[Serializable()]
	public class ParameterValueOutOfRangeException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;
		/// <summary>
		/// The parameter ID
		/// </summary>
		private int parameterId;

		/// <summary>
		/// Create instance of ParameterValueOutOfRangeException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		public ParameterValueOutOfRangeException(int deviceHandle, int parameterId, string message) : base(message)
		{
			// Out-of-range values can be checked beforehand against GetIntegerParameterRange,
			// GetStringParameterMaxLength or GetBinaryMaxSize on Device.
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		
		
		/// <summary>
		/// Create instance of ParameterValueOutOfRangeException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public ParameterValueOutOfRangeException(int deviceHandle, int parameterId, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		

		/// <summary>
		/// Create instance of ParameterValueOutOfRangeException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public ParameterValueOutOfRangeException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Uses the same "deviceHandle" and "parameterId" keys as the other two-field
			// exceptions in this file.
			this.deviceHandle = info.GetInt32("deviceHandle");
			this.parameterId = info.GetInt32("parameterId");
		}
		

		/// <summary>
		/// Represent instance of ParameterValueOutOfRangeException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
			info.AddValue("parameterId", this.parameterId);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
		

		/// <summary>
		/// Gets the parameter ID of the parameter
		/// </summary>
		public int ParameterId
		{
			get { return parameterId; }
		}
	}


	/// <summary>
	/// Exception thrown when an invalid device handle is used.
	/// </summary>	
	[Serializable()]
	public class InvalidDeviceHandleException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;


		/// <summary>
		/// Create instance of InvalidDeviceHandleException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public InvalidDeviceHandleException(int deviceHandle, string message) : base(message)
		{
			// The handle that was rejected is kept so the caller can tell which device handle is
			// no longer valid.
			this.deviceHandle = deviceHandle;
		}
		
		
		/// <summary>
		/// Create instance of InvalidDeviceHandleException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public InvalidDeviceHandleException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of InvalidDeviceHandleException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public InvalidDeviceHandleException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Deserializing a payload that lacks "deviceHandle" throws SerializationException.
			this.deviceHandle = info.GetInt32("deviceHandle");
		}

		
		/// <summary>
		/// Represent instance of InvalidDeviceHandleException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to open an already open device.
	/// </summary>
	[Serializable()]
	public class DeviceAlreadyOpenException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;
		

		/// <summary>
		/// Create instance of DeviceAlreadyOpenException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public DeviceAlreadyOpenException(int deviceHandle, string message) : base(message)
		{
			// The handle identifies the device that is already open.
			this.deviceHandle = deviceHandle;
		}
		
		
		/// <summary>
		/// Create instance of DeviceAlreadyOpenException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public DeviceAlreadyOpenException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}
		

		/// <summary>
		/// Create instance of DeviceAlreadyOpenException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public DeviceAlreadyOpenException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.deviceHandle = info.GetInt32("deviceHandle");
		}


		/// <summary>
		/// Represent instance of DeviceAlreadyOpenException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to open a new device with an in use handle.
	/// </summary>
	[Serializable()]
	public class ClientHandleAlreadyInUseException : FenlarioAPIException
	{
		/// <summary>
		/// The client handle ID
		/// </summary>
		private int clientHandle;

		/// <summary>
		/// Create instance of ClientHandleAlreadyInUseException
		/// </summary>
		/// <param name="clientHandle">client handle</param>
		/// <param name="message">exception message</param>
		public ClientHandleAlreadyInUseException(int clientHandle, string message) : base(message)
		{
			// This exception carries a client handle, not a device handle. Its serialization key
			// is "clientHandle" rather than "deviceHandle".
			this.clientHandle = clientHandle;
		}


		/// <summary>
		/// Create instance of ClientHandleAlreadyInUseException
		/// </summary>
		/// <param name="clientHandle">client handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public ClientHandleAlreadyInUseException(int clientHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.clientHandle = clientHandle;
		}
		

		/// <summary>
		/// Create instance of ClientHandleAlreadyInUseException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public ClientHandleAlreadyInUseException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The key differs from the other single-handle exceptions. Serialized data is not
			// interchangeable between them.
			this.clientHandle = info.GetInt32("clientHandle");
		}


		/// <summary>
		/// Represent instance of ClientHandleAlreadyInUseException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("clientHandle", this.clientHandle);
		}
	

		/// <summary>
		/// Gets the client handle ID
		/// </summary>
		public int ClientHandle
		{
			get { return clientHandle; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to access a locked device without obtaining the lock.
	/// </summary>
	[Serializable()]
	public class DeviceNotLockedException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;

		/// <summary>
		/// Create instance of DeviceNotLockedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public DeviceNotLockedException(int deviceHandle, string message) : base(message)
		{
			// Raised when a change is attempted on a locked device without holding the lock under
			// the caller's client handle.
			this.deviceHandle = deviceHandle;
		}
		
		
		/// <summary>
		/// Create instance of DeviceNotLockedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public DeviceNotLockedException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of DeviceNotLockedException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public DeviceNotLockedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.deviceHandle = info.GetInt32("deviceHandle");
		}


		/// <summary>
		/// Represent instance of DeviceNotLockedException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}


	/// <summary>
	/// Exception thrown when trying to acquire a locked device.
	/// </summary>
	[Serializable()]
	public class DeviceBusyException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;

		/// <summary>
		/// Create instance of DeviceBusyException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public DeviceBusyException(int deviceHandle, string message) : base(message)
		{
			// DeviceBusyException signals a lock attempt that lost to another client.
			// DeviceNotLockedException signals a write made without the lock.
			this.deviceHandle = deviceHandle;
		}
		
		
		/// <summary>
		/// Create instance of DeviceBusyException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public DeviceBusyException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of DeviceBusyException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public DeviceBusyException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.deviceHandle = info.GetInt32("deviceHandle");
		}


		/// <summary>
		/// Represent instance of DeviceBusyException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}


	/// <summary>
	/// Exception thrown if a firmware or advanced settings transfer fails.
	/// </summary>
	[Serializable()]
	public class TransferErrorException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;
		/// <summary>
		/// The parameter ID
		/// </summary>
		private int parameterId;


		/// <summary>
		/// Create instance of TransferErrorException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		public TransferErrorException(int deviceHandle, int parameterId, string message) : base(message)
		{
			// The parameter ID names the binary parameter whose transfer failed, for example the
			// one passed to SetParameter with a byte array.
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		
		
		/// <summary>
		/// Create instance of TransferErrorException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public TransferErrorException(int deviceHandle, int parameterId, string message, Exception innerException) : base(message, innerException)
		{
			// The inner exception, when given, carries the lower-level cause of the transfer
			// failure.
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}
		

		/// <summary>
		/// Create instance of TransferErrorException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public TransferErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.deviceHandle = info.GetInt32("deviceHandle");
			this.parameterId = info.GetInt32("parameterId");
		}


		/// <summary>
		/// Represent instance of TransferErrorException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
			info.AddValue("parameterId", this.parameterId);
		}
	

		/// <summary>
		/// Gets the parameter ID of the parameter
		/// </summary>
		public int ParameterId
		{
			get { return this.parameterId; }
		}

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get{ return this.deviceHandle;}
		}
	}


	/// <summary>
	/// Exception thrown when a device gets detached.
	/// </summary>
	[Serializable()]
	public class DeviceDetachedException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;

		/// <summary>
		/// Create instance of DeviceDetachedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public DeviceDetachedException(int deviceHandle, string message) : base(message)
		{
			// Once this is thrown, the handle refers to a device that is no longer attached.
			this.deviceHandle = deviceHandle;
		}
		

		/// <summary>
		/// Create instance of DeviceDetachedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public DeviceDetachedException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of DeviceDetachedException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public DeviceDetachedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.deviceHandle = info.GetInt32("deviceHandle");
		}


		/// <summary>
		/// Represent instance of DeviceDetachedException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}


	/// <summary>
	/// Exception thrown when there is no headset connected to the device.
	/// This is currently reserved for future use.
	/// </summary>
	[Serializable()]
	public class HeadsetNotConnectedException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;

		/// <summary>
		/// Create instance of HeadsetNotConnectedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public HeadsetNotConnectedException(int deviceHandle, string message) : base(message)
		{
			// Carries only the device handle, like the other device-level exceptions.
			this.deviceHandle = deviceHandle;
		}
		
		
		/// <summary>
		/// Create instance of HeadsetNotConnectedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public HeadsetNotConnectedException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of HeadsetNotConnectedException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public HeadsetNotConnectedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.deviceHandle = info.GetInt32("deviceHandle");
		}


		/// <summary>
		/// Represent instance of HeadsetNotConnectedException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}


	/// <summary>
	/// Exception thrown when a communication timeout reading from the USB device.
	/// This is normal behavior when no headset is connected.
	/// </summary>
	[Serializable()]
	public class TimeoutException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;

		/// <summary>
		/// Create instance of TimeoutException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		public TimeoutException(int deviceHandle)
		{
			// This constructor calls the base default constructor, so the message is the
			// framework's default text rather than a specific one.
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of TimeoutException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		public TimeoutException(int deviceHandle, string message) : base(message)
		{
			// Inside namespace FenbeLor, the name TimeoutException resolves to this class, not
			// System.TimeoutException. Code elsewhere that imports both namespaces must qualify
			// the name.
			this.deviceHandle = deviceHandle;
		}		
		
		
		/// <summary>
		/// Create instance of TimeoutException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public TimeoutException(int deviceHandle, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
		}


		/// <summary>
		/// Create instance of TimeoutException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public TimeoutException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Serialized under "deviceHandle" like the other single-handle exceptions, so it
			// deserializes the same way.
			this.deviceHandle = info.GetInt32("deviceHandle");
		}


		/// <summary>
		/// Represent instance of TimeoutException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
		}
	

		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}
	}




	/// <summary>
	/// Exception thrown when trying to read a parameter with the wrong access.
	/// This is normal behaviour during startup when global availability of parameters is
	/// unknown. Exception is not thrown for hotplug devices.
	/// </summary>
	[Serializable()]
	public class DeviceAccessDeniedException : FenlarioAPIException
	{
		/// <summary>
		/// The device handle ID
		/// </summary>
		private int deviceHandle;
		/// <summary>
		/// The parameter ID
		/// </summary>
		private int parameterId;



		/// <summary>
		/// Create instance of DeviceAccessDeniedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		public DeviceAccessDeniedException(int deviceHandle, int parameterId, string message) : base(message)
		{
			// Holds both the device handle and the parameter ID. The summary above describes this
			// as expected during startup, so callers there need to catch it.
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}


		/// <summary>
		/// Create instance of DeviceAccessDeniedException
		/// </summary>
		/// <param name="deviceHandle">local device handle</param>
		/// <param name="parameterId">parameter id</param>
		/// <param name="message">exception message</param>
		/// <param name="innerException">inner exception</param>
		public DeviceAccessDeniedException(int deviceHandle, int parameterId, string message, Exception innerException) : base(message, innerException)
		{
			this.deviceHandle = deviceHandle;
			this.parameterId = parameterId;
		}


		/// <summary>
		/// Create instance of DeviceAccessDeniedException
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public DeviceAccessDeniedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Both fields are restored with the same keys GetObjectData writes.
			this.deviceHandle = info.GetInt32("deviceHandle");
			this.parameterId = info.GetInt32("parameterId");
		}


		/// <summary>
		/// Represent instance of DeviceAccessDeniedException as a serializable info object
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("deviceHandle", this.deviceHandle);
			info.AddValue("parameterId", this.parameterId);
		}


		/// <summary>
		/// Gets the local device handle of the device
		/// </summary>
		public int DeviceHandle
		{
			get { return deviceHandle; }
		}


		/// <summary>
		/// Gets the parameter ID of the parameter
		/// </summary>
		public int ParameterId
		{
			get { return parameterId; }
		}
	}
}
