using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddStatusObserver
    // Class_Comment: The Status value of this observer is
    // a tuple of {EntityStatus, ErrorNumber, ErrorInformation}.
    public class EddStatusObserver : ObserverBridgeBase, IEddStatusObserver
    {
        #region Public

        public EddStatusObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public EddEntityStatus Value
        {
            get
            {
                // With no value yet, the status reads as EntityUndefined instead of failing.
                if (Observer.Value == null)
                {
                    return EddEntityStatus.EntityUndefined;
                }

                if (Observer.Value is EddEntityStatus)
                {
                    // This is virtually not the case for the unified RealDTM, because the DTM sends
                    // _always_ the tuple current {EntityStatus, ErrorNumber, ErrorInformation}.
                    return (EddEntityStatus)Observer.Value;
                }

                // Otherwise the value is expected as {status, error number, error information},
                // with the status at index 0.
                object[] values = Observer.Value as object[];

                if ((values == null) || (values[0] == null) || !(values[0] is EddEntityStatus))
                {
                    DbC.Fail(this, "Expected type of Status is EddEntityStatus");
                    // Reached only if DbC.Fail returns; the malformed value then reads as
                    // EntityUndefined.
                    return EddEntityStatus.EntityUndefined;
                }

                return (EddEntityStatus)values[0];
            }
        }

        // In case DTM sends an empty error information, then we will receive null.
        // If there is an error information than we receive the string.
        public string ErrorInformationValue
        {
            get
            {
                // No value gives string.Empty, whereas a tuple without information gives null.
                if (Observer.Value == null)
                {
                    return string.Empty;
                }

                if (Observer.Value is EddEntityStatus)
                {
                    // This is virtually not the case for the unified RealDTM, because the DTM sends
                    // _always_ the tuple current {EntityStatus, ErrorNumber, ErrorInformation}.
                    return string.Empty;
                }

                string value = null;

                object[] values = Observer.Value as object[];

                if (values == null)
                {
                    DbC.Fail(this, "Expected that status value is an array.");
                    return value;
                }

                // Expects at least three elements. An empty string is reported as null, so {s, 5,
                // ""} and {s, 5, null} both give null, and {s, 5, "x"} gives "x".
                if (values[2] is string)
                {
                    if ((string) values[2] == string.Empty)
                    {
                        value = null;
                    }
                    else
                    {
                        value = (string)values[2];
                    }
                }
                else
                {
                    if (values[2] != null)
                    {
                        DbC.Fail(this, "Expected that status[2] value is a string.");
                    }

                    value = null;
                }

                return value;
            }
        }

        public int ErrorNumberValue
        {
            get
            {
                if (Observer.Value == null)
                {
                    return 0;
                }

                if (Observer.Value is EddEntityStatus)
                {
                    return 0;
                }

                object[] values = Observer.Value as object[];

                // Index 1 must be a boxed int exactly; a long or a short fails the contract and
                // reads as 0.
                if ( (values != null) && values[1] is int)
                {
                    return Convert.ToInt32(values[1]);
                }

                DbC.Fail(this, "Expected type of ErrorNumber is an integer.");

                return 0;
            }
        }

        #endregion
    }
    #endregion
}
