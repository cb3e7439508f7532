using System;
using System.Collections;

namespace DeviceDriver
{
    public partial class CDataStorage
    {
        /// <summary>
        /// Registers an observer of one attribute. Several observers of the same attribute are
        /// combined into one multicast callback.
        /// </summary>
        public void AddObserverCallBack(short shAttribute, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver)
        {
            Hashtable htObservers = GetObserverCallbacks(enOnOffline);
            lock (htObservers)
            {
                htObservers[shAttribute] = Delegate.Combine(htObservers[shAttribute] as Delegate, pObserver);
            }
        }

        /// <summary>
        /// Removes an observer; an equal delegate (same target and method) is enough. The attribute
        /// counts as unobserved when its last observer is gone.
        /// </summary>
        public void RemoveObserverCallBack(short shAttribute, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack pObserver)
        {
            Hashtable htObservers = GetObserverCallbacks(enOnOffline);
            lock (htObservers)
            {
                Delegate pRemaining = Delegate.Remove(htObservers[shAttribute] as Delegate, pObserver);
                if (pRemaining == null)
                {
                    htObservers.Remove(shAttribute);
                }
                else
                {
                    htObservers[shAttribute] = pRemaining;
                }
            }
        }

        /// <summary>
        /// The observers of one attribute, null if it has none.
        /// </summary>
        public Types.tObserverCallBack GetObserverCallback(short shAttribute, Types.eOnOfflineIdx enOnOffline)
        {
            Hashtable htObservers = GetObserverCallbacks(enOnOffline);
            lock (htObservers)
            {
                return htObservers[shAttribute] as Types.tObserverCallBack;
            }
        }

        /// <summary>
        /// Number of observed attributes.
        /// </summary>
        public int GetObserverCallbackCount(Types.eOnOfflineIdx enOnOffline)
        {
            Hashtable htObservers = GetObserverCallbacks(enOnOffline);
            lock (htObservers)
            {
                return htObservers.Count;
            }
        }

        /// <summary>
        /// The observed attributes (short).
        /// </summary>
        public ArrayList GetObservedAttributes(Types.eOnOfflineIdx enOnOffline)
        {
            Hashtable htObservers = GetObserverCallbacks(enOnOffline);
            lock (htObservers)
            {
                return new ArrayList(htObservers.Keys);
            }
        }

        /// <summary>
        /// Calls every set value callback of this object.
        /// </summary>
        public void ExecuteAllSetValueCallbacks(Types.IAttributeValueBase pAttributeObject, Types.tParamFlags entParamFlags, int shId, Types.eOnOfflineIdx enOnOffline)
        {
            foreach (Types.tSetValueCallBack pCallback in _alSetValueCallbacks.ToArray())
            {
                pCallback(pAttributeObject, entParamFlags, shId, enOnOffline);
            }
        }

        /// <summary>
        /// Drops all observers and references.
        /// </summary>
        protected virtual bool Release(bool bDisposing)
        {
            _htObserverCallbacksOnline.Clear();
            _htObserverCallbacksOffline.Clear();
            _alComplexReferences.Clear();
            _alSetValueCallbacks.Clear();
            return true;
        }

        /// <summary>
        /// Every index other than online addresses the offline observers.
        /// </summary>
        private Hashtable GetObserverCallbacks(Types.eOnOfflineIdx enOnOffline)
        {
            return (enOnOffline == Types.eOnOfflineIdx.Online) ? _htObserverCallbacksOnline : _htObserverCallbacksOffline;
        }
    }
}
