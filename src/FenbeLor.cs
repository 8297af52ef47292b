/*
 * Defines the shared vocabulary for talking to the device service: enums and structs marked
 * [Serializable] so the binary formatter can copy them across the IPC boundary by value, delegate
 * types for the callbacks the service makes into the client, and the IDevice and IDeviceService
 * contracts. A client first attaches through IDeviceService to get a client handle; the IDevice
 * methods that write, lock or register listeners take that handle, while the read methods take
 * only a parameter id.
 */
using System;
namespace FenbeLor
{
	[Serializable]
	public enum AccessMode
	{
		NoAccess,
		ReadWrite,
		ReadOnly,
		WriteOnly
	}
	[Serializable]
	public enum DataType
	{
		Void,
		Boolean,
		Integer,
		String,
		Binary
	}
	[Serializable]
	public struct DeviceAttachedEventArgs
	{
		public int deviceHandle;
		public string productId;
		public string productName;
		public string firmwareVersion;
	}
	public delegate void DeviceAttachedEventHandler(DeviceAttachedEventArgs e);
	public delegate void DeviceDetachedEventHandler(int deviceHandle);
	public interface IDevice
	{
		int DeviceHandle
		{
			get;
		}
		string ProductId
		{
			get;
		}
		string ProductName
		{
			get;
		}
		string FirmwareVersion
		{
			get;
		}
		bool Lock(int clientHandle);
		void Unlock(int clientHandle);
		byte[] GetThumbnailImageData();
		/// <summary>
		/// Parameters are addressed by int id; GetParameterIdFromName and GetParameterNameFromId
		/// map between ids and names.
		/// </summary>
		bool IsParameterSupported(int parameterId);
		ParameterAttributes[] GetSupportedParameters();
		ParameterAttributes GetParameterAttributes(int parameterId);
		int GetParameterIdFromName(string name);
		string GetParameterNameFromId(int parameterId);
		void SetSoftphoneCapabilities(SoftphoneCapabilityFlags flags);
		void SendCommand(int clientHandle, int parameterId);
		void SetParameter(int clientHandle, int parameterId, bool value);
		void SetParameter(int clientHandle, int parameterId, int value);
		void SetParameter(int clientHandle, int parameterId, string value);
		/// <summary>
		/// Only this byte[] overload and GetBinaryParameter take a ProgressEventHandler, so only
		/// binary transfers report progress.
		/// </summary>
		void SetParameter(int clientHandle, int parameterId, byte[] data, FenbeLor.ProgressEventHandler progressEvent);
		void SetParameters(int clientHandle, int[] parameterIds, object[] values);
		bool GetBooleanParameter(int parameterId);
		int GetIntegerParameter(int parameterId);
		string GetStringParameter(int parameterId);
		byte[] GetBinaryParameter(int parameterId, FenbeLor.ProgressEventHandler progressEvent);
		object GetParameterDefaultValue(int parameterId);
		/// <summary>
		/// Returns both bounds through out parameters instead of a return value.
		/// </summary>
		void GetIntegerParameterRange(int parameterId, out int minValue, out int maxValue);
		int GetStringParameterMaxLength(int parameterId);
		int GetBinaryMaxSize(int parameterId);
		void SetParameterEventListener(int clientHandle, ParameterEventHandler parameterEventHandler);
		void ClearParameterEventListener(int clientHandle);
		void SetDeviceAttachedDetachedEventListeners(int clientHandle, DeviceAttachedEventHandler deviceAttachedEventHandler, DeviceDetachedEventHandler deviceDetachedEventHandler);
		void ClearDeviceAttachedDetachedEventListeners(int clientHandle);
		IDevice OpenChildDevice(int deviceHandle);
		void Close(int clientHandle);
	}
	public interface IDeviceService
	{
		/// <summary>
		/// Returns the client handle that the other IDeviceService and IDevice calls take; the four
		/// delegates are the callbacks the service invokes back into the client process.
		/// </summary>
		int AttachClient(Guid id, string name, Version version, bool isSoftphone, IsAliveHandler isAliveHandler, ShutdownEventHandler shutdownEventHandler, DeviceAttachedEventHandler deviceAttachedEventHandler, DeviceDetachedEventHandler deviceDetachedEventHandler);
		void DetachClient(int clientHandle);
		Version GetVersion();
		void SetSoftphoneAvailable(int clientHandle, bool available);
		void OpenDeviceServiceWindow();
		IDevice OpenDevice(int clientHandle, int deviceHandle);
	}
	public delegate bool IsAliveHandler();
	[Serializable]
	public struct ParameterAttributes
	{
		public int id;
		public string name;
		public string uiName;
		public string description;
		public DataType dataType;
		public AccessMode access;
		public bool isAbsolute;
		public bool isSetting;
		public bool isEvent;
		public bool isInitializedByPc;
		public bool isPersistedByPc;
		public bool requiresConnectedHeadset;
	}
	[Serializable]
	public struct ParameterEventArgs
	{
		public int deviceHandle;
		public int parameterId;
		public string parameterName;
		public bool isAbsolute;
		/// <summary>
		/// Typed as object, so a handler must cast it to the type the parameter carries.
		/// </summary>
		public object newValue;
		public bool deviceAvailable;
	}
	public delegate void ParameterEventHandler(ParameterEventArgs e);
	/// <summary>
	/// Returns a bool to whoever raised it; ProgressEventHelper.OnProgress returns true when
	/// nothing is subscribed.
	/// </summary>
	public delegate bool ProgressEventHandler(int percent, int bytesDone, int totalBytes, TransferStatus status);
	public delegate void ShutdownEventHandler(bool serverIsShuttingDown);
	/// <summary>
	/// Each member is a distinct bit, so capabilities combine with |; HoldResumeCalls | RejectCall
	/// gives 0x5, passed to SetSoftphoneCapabilities as one value.
	/// </summary>
	[Flags]
	[Serializable]
	public enum SoftphoneCapabilityFlags
	{
		HoldResumeCalls = 0x1,
		MuteUnmuteMicrophone = 0x2,
		RejectCall = 0x4,
		RedialLastNumber = 0x8,
		CallerId = 0x10,
		Dialtone = 0x20
	}
	[Serializable]
	public enum TransferStatus
	{
		TransferOngoing,
		TransferCancelled,
		TransferCompleted,
		TransferError
	}
}
