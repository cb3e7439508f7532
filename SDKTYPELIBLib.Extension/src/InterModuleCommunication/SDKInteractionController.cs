namespace SDKTYPELIBLib.Extension.InterModuleCommunication
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Reflection;
   
	/// <summary>
	/// Provides functionality to facilitate inter-module communication.
	/// </summary>
	public sealed class SDKInteractionController : ISDKInteractionMessageReceiver
	{	

		/// <summary>
		/// Create <see cref="SDKInteractionController"/> instance.
		/// </summary>
		/// <param name="moduleId">
		/// The identifier of the internal message receiver.
		/// The identifier must be uniquely registered in <see cref="ISDKInteractionMessageMediator"/>.
		/// </param>
		/// <param name="client">Message client.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="moduleId"/>
		/// or <paramref name="client"/> is null.</exception>
		public SDKInteractionController(string moduleId, ISDKInteractionClient client) 
		{
			if (null == moduleId || moduleId == string.Empty)
			{
				throw new ArgumentNullException("moduleId"); 
			}
			if (null == client)
			{
				throw new ArgumentNullException("client"); 
			}

			_ModuleId = moduleId;
			_Client = client;
			_Mediator = null;
			_AssemblySearchPaths = new StringCollection();
			_SdkInteractionMessageReceivers = null;
		}

		/// <summary>
		/// Create <see cref="SDKInteractionController"/> instance.
		/// </summary>
		/// <param name="moduleId">The identifier of the internal message receiver.
		/// The identifier must be uniquely registered in <see cref="ISDKInteractionMessageMediator"/>.
		/// </param>
		/// <param name="mediator">Message mediator.</param>
		/// <param name="client">Message client.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="moduleId"/>
		/// ,<paramref name="mediator"/> or <paramref name="client"/> is null.</exception>
		public SDKInteractionController(string moduleId, 
			ISDKInteractionClient client,
			ISDKInteractionMessageMediator mediator) :
			this(moduleId, client)
		{
			if (null == mediator)
			{
				throw new ArgumentNullException("mediator"); 
			}

			_Mediator = mediator;
			_SdkInteractionMessageReceivers = new Hashtable();
		}

		/// <summary>
		/// Create <see cref="SDKInteractionController"/> instance.
		/// </summary>
		/// <param name="moduleId">The identifier of the internal message receiver.
		/// The identifier must be uniquely registered in <see cref="ISDKInteractionMessageMediator"/>.
		/// </param>
		/// <param name="mediator">Message mediator.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="moduleId"/>
		/// or <paramref name="mediator"/> is null.</exception>
		public SDKInteractionController(string moduleId, 
			ISDKInteractionMessageMediator mediator)
		{
			if (null == moduleId || moduleId == string.Empty)
			{
				throw new ArgumentNullException("moduleId"); 
			}
			if (null == mediator)
			{
				throw new ArgumentNullException("mediator"); 
			}

			_ModuleId = moduleId;
			_Client = null;
			_Mediator = mediator;
			_AssemblySearchPaths = new StringCollection();
			_SdkInteractionMessageReceivers = new Hashtable();
		}

		#region ISDKInteractionMessageReceiver Members

		/// <summary>
		///Send a message to the receiver. 
		/// </summary>
		/// <param name="message">The message to be sent.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="message"/> is null.</exception>
		/// <exception cref="InvalidOperationException"> If <see cref="ISDKInteractionClient"/> instance
		/// wasn't provided in constructor.</exception>
		/// <exception cref="InvalidOperationException"> If <seealso cref="ISDKInteractionMessage.Data"/>
		/// cannot be deserialized successfully.</exception>
		/// <returns>True it handled successfully, otherwise false.</returns>
		public bool ReceiveMessage(ISDKInteractionMessage message)
		{
			if (null == message)
			{
				throw new ArgumentNullException("message"); 
			}
			if (null == _Client)
			{
				throw new InvalidOperationException(
					"The ISDKInteractionClient instance wasn't provided in constructor."); 
			}

			bool bResult = false;

			object messageData = null;

			if ((null != message.Data) && (0 < message.Data.Length))
			{
				// Deserialize the 'message.Data'; assemblies are loaded from this controller's own
				// search paths only, not from the path that the message names.
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Binder = new CustomPathSerializationBinder(
					null, this.GetAssemblySearchPaths());

				MemoryStream stream = new MemoryStream();

				try
				{
					byte[] objectData = Convert.FromBase64String(message.Data);

					stream.Write(objectData, 0, objectData.Length);
					stream.Position = 0;

					messageData = formatter.Deserialize(stream);
				}
				catch(Exception ex)
				{
					throw new InvalidOperationException(
						"Failed to deserialize received message data.", ex);
				}
				finally
				{
					stream.Close();
				}
			}

			bool isExternalMessage = message.TargetModuleId != ModuleId;

			// Call through to the message's receiver
			bResult = _Client.ReceiveMessage(
				message.SenderModuleId
				, isExternalMessage
				, message.Name
				, messageData
				, message.AsyncStatus);

			return bResult;
		}

		#endregion

		/// <summary>
		/// Get the identifier of the internal message receiver.
		/// </summary>
		public string ModuleId
		{
			get { return _ModuleId; }
		}

		/// <summary>
		/// Add a path to be searched when deserializing object which has diffrend assembly shortname
		/// </summary>
		/// <param name="path">The absolute path to be searched.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="path"/> is null.</exception>
		public void AddAssemblySearchPath(string path)
		{
			if ((null == path) || (string.Empty == path))
			{
				throw new ArgumentNullException("path"); 
			}

			_AssemblySearchPaths.Add (path);
		}

		/// <summary>
		/// Get all the path to be searched.
		/// </summary>
		public string[] GetAssemblySearchPaths()
		{
			string[] assemblySearchPaths = new string[_AssemblySearchPaths.Count];

			_AssemblySearchPaths.CopyTo(assemblySearchPaths, 0);

			return assemblySearchPaths;
		}

		/// <summary>
		/// Send a message to a target receiver.
		/// </summary>
		/// <param name="targetModuleId">
		///The identifier of the target message receiver.
		/// The identifier may specifify a unique receiver, or a category of receivers.
		/// </param>
		/// <param name="messageName">The name of the message.</param>
		/// <param name="messageData">Message data.</param>
		/// <param name="messageStatus">Asynchronous status of the message.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="messageName"/> is null.</exception>
		/// <exception cref="InvalidOperationException"> If <see cref="ISDKInteractionMessageMediator"/>
		/// instance is not provided in constructor</exception>
		public void SendMessage(string targetModuleId ,string messageName, object messageData
			, ISDKAsyncStatus messageStatus)
		{
			if (null == messageName || messageName == string.Empty)
			{
				throw new ArgumentNullException("messageName"); 
			}
			if (null == _Mediator)
			{
				throw new InvalidOperationException(
					"The ISDKInteractionMessageMediator instance wasn't provided in constructor."); 
			}

			// Serialize the 'messageData'.
			string serializedMessageData = null;
			string serializedMessageDataLocation = null;

			if (null != messageData)
			{
				MemoryStream stream = new MemoryStream();
			
				try
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(stream, messageData);

					byte[] objectData = stream.ToArray();

					serializedMessageData = Convert.ToBase64String(objectData);
					serializedMessageDataLocation = messageData.GetType().Assembly.Location;
				}
				catch(Exception ex)
				{
					throw new SerializationException(
						"Failed serialize the 'messageData'.", ex);
				}
				finally
				{
					stream.Close();
				}
			}

			SDKInteractionMessage message = new SDKInteractionMessage(ModuleId, targetModuleId, messageName
				, serializedMessageData ,serializedMessageDataLocation, messageStatus);

			 _Mediator.SendMessage(message);
		}

		/// <summary>
		/// Send a message to a target receiver.
		/// </summary>
		/// <param name="targetModuleId">Same as the parameter targetModuleId in #SendMessage#</param>
		/// <param name="messageData">Message data.</param>
		public void SendMessage(string targetModuleId, object messageData, ISDKAsyncStatus messageStatus)
		{
			if (null == messageData)
			{
				throw new ArgumentNullException("messageData"); 
			}

			string msgName = messageData.GetType().Name;

			this.SendMessage(targetModuleId, msgName, messageData, messageStatus);
		}

		public void SendMessage(string targetModuleId, string messageName, object messageData)
		{
			this.SendMessage(targetModuleId, messageName, messageData, null);
		}

		public void SendMessage(string targetModuleId, object messageData)
		{
			this.SendMessage(targetModuleId, messageData, null);
		}

		/// <summary>
		/// Register a receiver of messages from SDK. 
		/// </summary>
		/// <param name="moduleId">Module Id of this DTM</param>
		/// <param name="module">The module receiving the messages.</param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="moduleId"/> is null.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// If message mediator is not provided in this controller's constructor.
		/// </exception>
		public void RegisterReceiver(string moduleId, ISDKModule module)
		{
			if (module is ISDKInteractionMessageReceiver)
			{
				if (null == moduleId || moduleId == string.Empty)
				{
					throw new ArgumentNullException("moduleId"); 
				}
				if (null == _Mediator)
				{
					throw new InvalidOperationException(
						"The ISDKInteractionMessageMediator instance wasn't provided in constructor."); 
				}
				
				SDKInteractionMultiplexer messageReceiver = null;
				bool isNew = false;
				lock (_SdkInteractionMessageReceivers.SyncRoot)
				{
					messageReceiver = 
						_SdkInteractionMessageReceivers[moduleId] as SDKInteractionMultiplexer;

					if (null == messageReceiver)
					{
						messageReceiver = new SDKInteractionMultiplexer(moduleId);

						_SdkInteractionMessageReceivers.Add (moduleId, messageReceiver);
					}
				}

				isNew = !messageReceiver.HasModules;
				messageReceiver.AddModule(module as ISDKInteractionMessageReceiver);

				if (isNew)
				{
					_Mediator.RegisterReceiver(moduleId, messageReceiver);
				}
			}
		}

		/// <summary>
		/// Unregister a receiver of messages from SDK.
		/// </summary>
		/// <param name="moduleId">Same as the moduleId in #RegisterReceiver#</param>
		/// <param name="module">The target message receiver.</param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="moduleId"/> is null.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// If message mediator is not provided in this controller's constructor
		/// or the specified receiver wasn't registered before.
		/// </exception>
		public void UnregisterReceiver(string moduleId, ISDKModule module)
		{
			if (module is ISDKInteractionMessageReceiver)
			{
				if (null == moduleId || moduleId == string.Empty)
				{
					throw new ArgumentNullException("moduleId"); 
				}
				if (null == _Mediator)
				{
					throw new InvalidOperationException(
						"The ISDKInteractionMessageMediator instance wasn't provided in constructor."); 
				}

				SDKInteractionMultiplexer messageReceiver = null;
				lock (_SdkInteractionMessageReceivers.SyncRoot)
				{
					messageReceiver = 
						_SdkInteractionMessageReceivers[moduleId] as SDKInteractionMultiplexer;
				}

				if (null == messageReceiver)
				{
					throw new InvalidOperationException(
						"The 'module' wasn't registered before.");
				}

				messageReceiver.RemoveModule(module as ISDKInteractionMessageReceiver);

				if (!messageReceiver.HasModules)
				{
					_Mediator.UnregisterReceiver(
						CreateInteractionReceiverInstanceIdentifier(moduleId, messageReceiver));
				}
			}
		}

		private static string CreateInteractionReceiverInstanceIdentifier(string moduleId, 
			ISDKModule module)
		{
			string instanceId = moduleId;
			object moduleKey = module.GetModuleKey();

			if (moduleKey is int)
				instanceId = string.Format("{0}#{1}", moduleId, moduleKey);

			return instanceId;
		}

		private readonly string _ModuleId;
		private readonly ISDKInteractionClient _Client;
		private readonly ISDKInteractionMessageMediator _Mediator;
		private readonly StringCollection _AssemblySearchPaths;
		// All members of this collection are of the type
		// 'SDKInteractionMultiplexer'
		private readonly Hashtable _SdkInteractionMessageReceivers;
	}
}
