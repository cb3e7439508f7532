/*
 * Immutable, serializable message record carrying sender and target ids, a name, Base64 payload
 * text, a serialization hint and the async status that travels with it. All values are set once in
 * the constructor and are only read back through the ISDKInteractionMessage properties. None of
 * them is checked, so any may be null.
 */
namespace SDKTYPELIBLib.Extension.InterModuleCommunication
{
	using System;

	/// <summary>
	/// Encapsulates a message that can be send in SDK.
	/// </summary>
	[Serializable]
	public sealed class SDKInteractionMessage : ISDKInteractionMessage
	{

		/// <summary>
		/// Create <see cref="SDKInteractionMessage"/> instance.
		/// </summary>
		/// <param name="senderModuleId">The sender module identifier.</param>
		/// <param name="targetModuleId">The target module identifier.</param>
		/// <param name="name">The message name.</param>
		/// <param name="data">The message data.</param>
		/// <param name="dataSerializationHint">
		/// The the hint that may be used when serializing <paramref name="data"/> parameter.
		/// </param>
		/// <param name="asyncStatus">The asynchronous status.</param>
		public SDKInteractionMessage(string senderModuleId,
			string targetModuleId,
			string name,
			string data,
			string dataSerializationHint,
			ISDKAsyncStatus asyncStatus)
		{
			this._AsyncStatus = asyncStatus;
			this._Data = data;
			this._Name = name;
			this._TargetModuleId = targetModuleId;
			this._SenderModuleId = senderModuleId;
			this._DataSerializationHint = dataSerializationHint;
		}

		#region ISDKInteractionMessage Members

		public string SenderModuleId
		{
			get { return _SenderModuleId; }
		}

		public string TargetModuleId
		{
			get { return _TargetModuleId; }
		}

		public string Name
		{
			get { return _Name; }
		}

		/// <summary>
		/// When built by SDKInteractionController.SendMessage, this is the Base64 text of a
		/// BinaryFormatter stream, or null when there was no data.
		/// </summary>
		public string Data
		{
			get { return _Data; }
		}

		/// <summary>
		/// SDKInteractionController fills this with the file path of the data type's assembly,
		/// which the receiving binder searches first.
		/// </summary>
		public string DataSerializationHint
		{
			get { return _DataSerializationHint; }
		}

		public ISDKAsyncStatus AsyncStatus
		{
			get { return _AsyncStatus; }
		}

		#endregion

		private readonly ISDKAsyncStatus _AsyncStatus;
		private readonly string _Data;
		private readonly string _Name;
		private readonly string _TargetModuleId;
		private readonly string _SenderModuleId;
		private readonly string _DataSerializationHint;
	}
}
