/*
 * Typed view of a wrapped observer whose value is an array of IEddMember entries.
 */
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddMembersObserver

    public class EddMembersObserver : ObserverBridgeBase, IEddMembersObserver
    {
        #region Public

        public EddMembersObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddMember[] Value
        {
            get
            {
                // Null passes through as null; a non-array value makes the cast throw.
                return (IEddMember[])(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
