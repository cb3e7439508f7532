/*
 * Fans one inter-module message out to every receiver registered under a single module id, so the
 * mediator needs only one registration per id. Receivers are kept in an ArrayList guarded by its
 * SyncRoot. AddModule and RemoveModule change the list, HasModules reports whether it is empty,
 * and ReceiveMessage delivers to a snapshot of it. SDKInteractionController checks HasModules
 * around these calls to decide when to register or unregister with the mediator. Of the ISDKModule
 * members, only GetModuleKey returns a value.
 */
using System;
using System.Collections;

namespace SDKTYPELIBLib.Extension.InterModuleCommunication
{
	/// <summary>
	/// A multicast receiver of inter-module message.
	/// </summary>
	public sealed class SDKInteractionMultiplexer : ISDKInteractionMessageReceiver, ISDKModule
	{
		private readonly string _ModuleId;
		/// <summary>
		/// Receivers in the order added, each instance at most once.
		/// </summary>
		private readonly ArrayList _Modules;

		/// <summary>
		/// Create <see cref="SDKInteractionMultiplexer"/> instance.
		/// </summary>
		/// <param name="moduleId">Receiver identifier.</param>
		/// <exception cref="ArgumentNullException"> If <paramref name="moduleId"/> is null.
		/// </exception>
		public SDKInteractionMultiplexer(string moduleId)
		{
			if (null == moduleId || moduleId == string.Empty)
			{
				throw new ArgumentNullException("moduleId"); 
			}

			_ModuleId = moduleId;
			_Modules = new ArrayList();
		}

		/// <summary>/// Check whether inter-module message receivers has been added to the receiver.
		/// </summary>
		/// <returns>True if inter-module message receivers exist in the receiver,
		/// otherwise false.</returns>
		public bool HasModules
		{
			get
			{
				bool hasModules = false;
	
				// The answer is a snapshot, and another thread may add or remove a module right
				// after the lock is released.
				lock (_Modules.SyncRoot)
				{
					hasModules = _Modules.Count > 0;
				}

				return hasModules;
			}
		}

		public string ModuleId
		{
			get { return _ModuleId; }
		}


		/// <summary>
		/// Add an inter-module message receiver to the receiver.
		/// </summary>
		/// <param name="module">
		/// The inter-module message receiver instance to be added.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="module"/> is null.
		/// </exception>
		public void AddModule(ISDKInteractionMessageReceiver module)
		{
			if (null == module)
			{
				throw new ArgumentNullException("module"); 
			}    

			lock (_Modules.SyncRoot)
			{
				// Contains uses Equals, so an instance equal to one already present is refused
				// with InvalidOperationException rather than added twice.
				if (_Modules.Contains(module))
				{
					throw new InvalidOperationException (
						"The module instance is already added.");
				}

				_Modules.Add (module);
			}
		}    

		/// <summary>
		/// Remove the inter-module message receiver from the receiver.
		/// </summary>
		/// <param name="module">
		/// The inter-module message receiver instance to be removed.
		/// </param>
		/// <exception cref="ArgumentNullException">If <paramref name="module"/> is null.
		/// </exception>
		public void RemoveModule(ISDKInteractionMessageReceiver module)
		{
			if (null == module)
			{
				throw new ArgumentNullException("module"); 
			}    

			lock (_Modules.SyncRoot)
			{
				// Removing an instance that is not present throws instead of being ignored.
				if (!_Modules.Contains(module))
				{
					throw new InvalidOperationException(
						"The module instance cannot be found.");
				}

				_Modules.Remove (module);
			}
		}     
    
		#region ISDKInteractionMessageReceiver Members

		/// <summary>
		/// Notify the inter-module message receiver of a message.
		/// </summary>
		/// <param name="message">The inter-module message.</param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="message"/> is null.
		/// </exception>
		public bool ReceiveMessage(ISDKInteractionMessage message)
		{
			if (null == message)
			{
				throw new ArgumentNullException("message"); 
			}      

			bool result = false;
			ISDKInteractionMessageReceiver[] receivers;
			lock (_Modules.SyncRoot)
			{
				// Copying under the lock and delivering outside it lets receivers add or remove
				// modules during delivery without breaking the loop. It also keeps the lock free
				// while receivers run.
				receivers = 
					(ISDKInteractionMessageReceiver[])
					_Modules.ToArray(typeof(ISDKInteractionMessageReceiver));
			}

			// Every receiver gets the message even after one has returned true. The result is true
			// if at least one returned true, and false for an empty list. An exception from one
			// receiver ends delivery to the rest.
			foreach (ISDKInteractionMessageReceiver messageReceiver in receivers)
			{
				if (messageReceiver.ReceiveMessage(message))
					result = true;
			}

			return result;
		}
		#endregion

		#region ISDKModule Members

		void ISDKModule.Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
		{
			throw new NotImplementedException();
		}

		void ISDKModule.OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus)
		{
			throw new NotImplementedException();
		}

		bool ISDKModule.OnIdle(int lCount)
		{
			throw new NotImplementedException();
		}

		enumSDKQueryDisconnectResult ISDKModule.QueryDestroyModule(string moduleID)
		{
			throw new NotImplementedException();
		}

		enumSDKQueryDisconnectResult ISDKModule.QueryDisconnect()
		{
			throw new NotImplementedException();
		}

		void ISDKModule.Disconnect()
		{
			throw new NotImplementedException();
		}

		void ISDKModule.LockGUI()
		{
			throw new NotImplementedException();
		}

		void ISDKModule.UnlockGUI()
		{
			throw new NotImplementedException();
		}

		void ISDKModule.OnLanguageIDChange(string bstrNewLanguageID)
		{
			throw new NotImplementedException();
		}

		bool ISDKModule.OnFdtPrint(ref string xmlDocument)
		{
			throw new NotImplementedException();
		}

		bool ISDKModule.OnPrint(ref object PrintData, int lType)
		{
			throw new NotImplementedException();
		}

		object ISDKModule.GetPersistentData()
		{
			throw new NotImplementedException();
		}

		void ISDKModule.SetPersistentData(object varData)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The hash code is an int, so the controller turns it into an identifier of the form
		/// "moduleId#hash".
		/// </summary>
		object ISDKModule.GetModuleKey()
		{
			return this.GetHashCode();
		}

		#endregion

	}
}
