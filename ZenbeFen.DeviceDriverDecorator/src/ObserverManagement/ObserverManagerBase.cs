using System;
using System.Collections;
using System.Threading;
using ZenbeFen.DeviceDriverDecorator.Interface;
using ZenbeFen.DeviceDriverDecorator.CallbackRedirectors;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.DeviceDriverDecorator.ObserverManagement
{
    /// <summary>
    /// Keeps, per TLO attribute id, a table from observer key to redirector. All access goes
    /// through a lock on _Observers.
    /// </summary>
    public class ObserverManagerBase
    {
        #region properties

        protected Hashtable _Observers;

        protected IDeviceDriverDecorator _DeviceDriverDecorator;
        protected IRouter _router;

        #endregion

        public ObserverManagerBase(IDeviceDriverDecorator deviceDriverDecorator, IRouter router)
        {
            DbC.RequireParameterNotNull(this, router, deviceDriverDecorator);

            _router = router;
            _DeviceDriverDecorator = deviceDriverDecorator;
            _Observers = new Hashtable();
        }

        /// <summary>
        /// Returns false and logs a warning when either the id or the observer is unknown. The
        /// per-id table is dropped once it is empty, so the next AddObserver creates a new entry.
        /// </summary>
        public bool UnregisterObserver(int tloAttributeId, CallbackRedirectorBase observer)
        {
            DbC.RequireMemberNotNull(this, observer);

            bool removed = false;
            // This is not in try/finally, so an exception thrown between Enter and Exit would
            // leave the table locked.
            Monitor.Enter(_Observers);

            if (_Observers.Contains(tloAttributeId))
            {
                // ok, we have observers for this atrribute id
                Hashtable observers = (Hashtable)_Observers[tloAttributeId];

                // does it include this observer
                if (observers.ContainsKey(observer.Observer))
                {
                    observers.Remove(observer.Observer);
                    removed = true;

                    // if there are no more observers left for this attribute, we remove the list
                    if (observers.Count == 0)
                    {
                        _Observers.Remove(tloAttributeId);
                    }
                }
                else
                {
                    Log.Warn(this, "A not existing observer should be removed");
                }
            }
            else
            {
                Log.Warn(this, "A not existing observer should be removed");
            }

            Monitor.Exit(_Observers);
            return removed;
        }

        /// <summary>
        /// Permanent observers are kept. Others are removed on their first update.
        /// </summary>
        public void UpdateReceived(int tloAttributeId, CallbackRedirectorBase observer)
        {
            DbC.RequireParameterNotNull(this, observer);
            if (observer.IsPermanent == false)
            {
                // a callback has been called - the observer can be removed
                UnregisterObserver(tloAttributeId, observer);
            }
        }

        /// <summary>
        /// Returns false for a duplicate observer key under the same id. The first observer for an
        /// id creates that id's table.
        /// </summary>
        protected bool AddObserver(int tloAttributeId, CallbackRedirectorBase observer)
        {
            bool added = false;
            Monitor.Enter(_Observers);

            if (_Observers.ContainsKey(tloAttributeId))
            {
                // we don't need a new entry in the _Observers table, but we have to put the
                // appropriate device driver callback function into the _deviceDriverDecorator.
                Hashtable observers = (Hashtable)_Observers[tloAttributeId];

                if (observers.ContainsKey(observer.Observer) == false)
                {
                    observers.Add(observer.Observer, observer);
                    // Re-storing the same reference has no effect, because the table is modified
                    // in place.
                    _Observers[tloAttributeId] = observers;
                    added = true;
                }
                else
                {
                    Log.Warn(this, "Tried to add the same observer twice.");
                }
            }
            else
            {
                // we add a new entry in the Hashtable and fire the request to the device driver
                Hashtable newObserverList = new Hashtable();
                newObserverList.Add(observer.Observer, observer);
                _Observers.Add(tloAttributeId, newObserverList);
                added = true;
            }

            Monitor.Exit(_Observers);
            return added;
        }

        
    }
}
