/*
 * Carries the online/offline index for an attribute-relations computation, plus an auto-reset
 * event. One thread can block on that event until another thread signals that the computation has
 * finished.
 */
using Types;
using System.Threading;
using DeviceDriverAccess;

namespace DeviceDriver
{
    /// <summary>
    /// Triggers the validation of the attribute relations.
    /// </summary>
    public class CSDKJobComputeAttributeRelations : CSDKJobBase
    {
        #region Members
        AutoResetEvent _AttributeRelationsComputedCompleteEvent;
        eOnOfflineIdx _enOnOfflineIdx;

        #endregion

        #region "public methods"
        public CSDKJobComputeAttributeRelations(eOnOfflineIdx enOnOfflineIdx)
        {
            // Created unsignalled, so WaitForAttributeRelationsComputed blocks until the first
            // SetAttributeRelationsComputed; each Set releases a single waiter and then resets.
            _AttributeRelationsComputedCompleteEvent = new AutoResetEvent(false);
            _enOnOfflineIdx = enOnOfflineIdx;
        }

        public void WaitForAttributeRelationsComputed()
        {
            // Waits with no timeout; if the set call never comes, the caller stays blocked.
            _AttributeRelationsComputedCompleteEvent.WaitOne();
        }
        public void SetAttributeRelationsComputed()
        {
            _AttributeRelationsComputedCompleteEvent.Set();
        }
        #endregion

        #region "properties"
        public eOnOfflineIdx OnOfflineIdx
        {
            get
            {
                return this._enOnOfflineIdx;
            }
        }

        #endregion
    }    
}
