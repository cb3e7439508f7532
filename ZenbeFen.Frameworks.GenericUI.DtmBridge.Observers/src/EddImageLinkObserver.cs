/*
 * Typed view of a wrapped observer whose value is an IEddEntityRef image link.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddImageLinkObserver
    public class EddImageLinkObserver : ObserverBridgeBase, IEddImageLinkObserver
    {
        #region Public

        public EddImageLinkObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddEntityRef Value
        {
            get
            {
                // The as-cast yields null both when the value is unset and when it has another
                // type, so it never throws.
                return Observer.Value as IEddEntityRef;
            }
        }

        #endregion
    }
    #endregion
}
