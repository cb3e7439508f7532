/*
 * Holds an access mode and an id fixed at construction and exposes them through ISDKDDObjectID;
 * the setters accept values but discard them, so reads always return the constructor arguments.
 */
using SDKTYPELIBLib;

namespace DeviceDriverHost
{
    public class SdkDDObjectIDProxy : ISDKDDObjectID
    {
        private enumSDKAccessType _accessMode;
        private int _id;

        public SdkDDObjectIDProxy(enumSDKAccessType accessMode, int id)
        {
            _accessMode = accessMode;
            _id = id;
        }

        #region Members of ISDKDDObjectID
        public SDKTYPELIBLib.enumSDKAccessType AccessMode
        {
            get
            {
                return _accessMode;
            }
            set 
            {            
            }
        }

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
            }
        }
        #endregion
    }
}
