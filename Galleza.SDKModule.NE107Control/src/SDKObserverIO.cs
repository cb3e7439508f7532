/*
 * Wraps one SDK attribute observer. InitializeObserver resolves the named object through the
 * manager, picks the requested standard attribute observer, attaches this instance as the callback
 * and enables it. The SDK then calls Update, which raises OnObserverUpdate with the new value. Any
 * failed step is reported to the host as an error message instead of thrown, and Dispose disables
 * and detaches the attachment and drops the references.
 */
using System;
using SDKTYPELIBLib;

namespace Galleza.SDKModule.NE107Control
{
	public class SDKObserverIO : ISDKObserverCallback
	{
        internal delegate void ObserverUpdateHandle (object varNewValue);
        internal event ObserverUpdateHandle OnObserverUpdate;

        private int _ObserverId;
        private string _ObserverName;
        private SDKTYPELIBLib.enumSDKStdAttributeObserver _ObserverType;
        private SDKTYPELIBLib.enumSDKAccessType _ObserverAccess;
        private ISDKManager _SdkManager;
        private string _ModuleId;
        private object _CurrentValue;
        private object _LockObject;
        private ISDKObserver _ValValueObserver;
        /// <summary>
        /// Handle returned by Attach; 0 means not attached, which Dispose uses to skip Disable and
        /// Detach.
        /// </summary>
        private int _HValueObserver;

        public SDKObserverIO(ISDKManager sdkmanager, string moduleId, int id, string name, SDKTYPELIBLib.enumSDKStdAttributeObserver type, SDKTYPELIBLib.enumSDKAccessType acesstype)
        {
            _ModuleId = moduleId;
            _SdkManager = sdkmanager;

            _ObserverId = id;
            _ObserverName = name;
            _ObserverType = type;

            _LockObject = new object();

            _CurrentValue = null;
            _ObserverAccess = acesstype;

            _ValValueObserver = null;
            _HValueObserver = 0;
        }
        
        public void InitializeObserver()
        {
            string ErrorMessage = null;

            try
            {
                // A null at any step, or any exception, ends resolution and produces the same
                // message naming the attribute and the object.
                ISDKDDObjectID ObjectID = _SdkManager.GetObjectID(_ObserverAccess, _ObserverName);

                if (ObjectID != null)
                {

                    ISDKObjectObserver VariableObserverObject = _SdkManager.GetObjectObserver(ObjectID);
                    if (VariableObserverObject != null)
                    {
                        _ValValueObserver = VariableObserverObject.GetStdAttributeObserver(_ObserverType);
                        if(_ValValueObserver != null)
                        {
                            // The observer id goes to Attach, and Update later matches it against
                            // hObserver; the returned handle is what Enable, Disable and Detach
                            // take.
                            _HValueObserver = _ValValueObserver.Attach(_ObserverId, this);
                            _ValValueObserver.Enable(_HValueObserver);
                        }	
                        else
                            ErrorMessage = String.Format("Initialization of observer for attribute {0} of object {1} failed.", _ObserverType, _ObserverName) ; 							
                    }
                    else
                        ErrorMessage = String.Format("Initialization of observer for attribute {0} of object {1} failed.", _ObserverType, _ObserverName) ; 						
                }
                else
                    ErrorMessage = String.Format("Initialization of observer for attribute {0} of object {1} failed.", _ObserverType, _ObserverName) ; 					
            }
            catch (Exception)
            {
                ErrorMessage = String.Format("Initialization of observer for attribute {0} of object {1} failed.", _ObserverType, _ObserverName) ; 					
            }

            // The manager is cast to ISDKUserInteraction to show the message in the host.
            if (ErrorMessage != null)
                ((ISDKUserInteraction)_SdkManager).ErrorMessage(_ModuleId, ErrorMessage);
        }

        public void Dispose ()
        {
            // Disable comes before Detach, the reverse of Attach then Enable in
            // InitializeObserver.
            if (_ValValueObserver != null && _HValueObserver > 0)
            {
                _ValValueObserver.Disable(_HValueObserver);
                _ValValueObserver.Detach(_HValueObserver);
            }
            _SdkManager = null;
            _LockObject = null;
            _CurrentValue = null;
            _ValValueObserver = null;
        }

		#region ISDKObserverCallback Members
		/// <summary>
		/// Forwards only the calls whose hObserver equals this instance's id; the lock serializes
		/// concurrent callbacks, so the handler runs one call at a time per observer.
		/// </summary>
		public void Update(int hObserver, object varNewValue)
		{
			// if component type of our observer then do the update
			if (hObserver == _ObserverId)
			{
                lock(_LockObject)
				{
					_CurrentValue = varNewValue;
                    if (OnObserverUpdate != null)
                        OnObserverUpdate(varNewValue);
                }
			}
        }
		#endregion
	}
}
