/*
 * Holds one action request: the native item, which action list to run and the change-scope
 * callback. The constructor stores them as given and the three getters hand them back unchanged.
 */
namespace DeviceDriver
{
    /// <summary>
    /// Dispose comes from the base class, and since Release is not overridden here, disposing frees
    /// nothing.
    /// </summary>
    public unsafe class CSDKJobExecuteAction : CSDKJobBase
    {
        /// <summary>
        /// The values are numbered explicitly from 0 to 4.
        /// </summary>
        public enum ActionType : int
        {
            PreEditActions = 0,
            PostEditActions = 1,
            InitActions = 2,
            RefreshActions = 3,
            ExitActions = 4,
        }

        /// <summary>
        /// Native item pointer. This job does not release it.
        /// </summary>
        private hCitemBase* _pIB;
        private ActionType _actionType;
        private Types.tChangeScopeCallback _callback;

        /// <summary>
        /// No argument is checked, so a null item pointer or callback is stored and later returned
        /// as is.
        /// </summary>
        public CSDKJobExecuteAction(hCitemBase* pIB, ActionType actionType, Types.tChangeScopeCallback callback)
        {
            _pIB = pIB;
            _actionType = actionType;
            _callback = callback;
        }

        public hCitemBase* GetItemBase()
        {
            return _pIB;
        }

        public ActionType GetActionType()
        {
            return _actionType;
        }

        public Types.tChangeScopeCallback GetCallback()
        {
            return _callback;
        }
    }
}
