/*
 * Provides an abstract base for DTM user interfaces that implements ISDKModule explicitly by
 * forwarding every call to a module the subclass supplies through SdkModuleInternal. It also acts
 * as an ISDKModuleProvider, which hands out a lazily created SdkModulePureWrapper around this
 * object. The constructor creates a components container, and Dispose releases it only during
 * managed disposal.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
    using CWBASEINTERFACESLib;
    using SDKTYPELIBLib;

    public abstract class SdkDtmUserInterfaceBase : DtmUserInterfaceBase, ISDKModule, ISDKModuleProvider
    {
        /// <summary>
        /// Created by InitializeComponent in the constructor, so it is non-null after construction.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected SdkDtmUserInterfaceBase()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Runs whether or not disposing is true, after any owned components are released.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #region ISDKModule, ISDKModuleProvider implementation
        /// <summary>
        /// Explicit implementations are reachable only through an ISDKModule reference. Each one
        /// passes its arguments and return value through unchanged.
        /// </summary>
        void ISDKModule.Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
        {
            this.SdkModuleInternal.Initialize(moduleID, lFunctionId, bstrInitialization, pSDKManager);
        }

        void ISDKModule.OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus)
        {
            this.SdkModuleInternal.OnConnectionStatusChange(BusID, iStatus);
        }

        void ISDKModule.OnLanguageIDChange(string bstrNewLanguageID)
        {
            this.SdkModuleInternal.OnLanguageIDChange(bstrNewLanguageID);
        }

        enumSDKQueryDisconnectResult ISDKModule.QueryDisconnect()
        {
            return this.SdkModuleInternal.QueryDisconnect();
        }

        void ISDKModule.Disconnect()
        {
            this.SdkModuleInternal.Disconnect();
        }

        void ISDKModule.LockGUI()
        {
            this.SdkModuleInternal.LockGUI();
        }

        void ISDKModule.UnlockGUI()
        {
            this.SdkModuleInternal.UnlockGUI();
        }

        object ISDKModule.GetModuleKey()
        {
            return this.SdkModuleInternal.GetModuleKey();
        }

        enumSDKQueryDisconnectResult ISDKModule.QueryDestroyModule(string moduleID)
        {
            return this.SdkModuleInternal.QueryDestroyModule(moduleID);
        }

        object ISDKModule.GetPersistentData()
        {
            return this.SdkModuleInternal.GetPersistentData();
        }

        void ISDKModule.SetPersistentData(object varData)
        {
            this.SdkModuleInternal.SetPersistentData(varData);
        }

        bool ISDKModule.OnIdle(int lCount)
        {
            return this.SdkModuleInternal.OnIdle(lCount);
        }

        /// <summary>
        /// PrintData is passed by ref, so any replacement the inner module assigns reaches the
        /// caller.
        /// </summary>
        bool ISDKModule.OnPrint(ref object PrintData, int lType)
        {
            return this.SdkModuleInternal.OnPrint(ref PrintData, lType);
        }

        bool ISDKModule.OnFdtPrint(ref string xmlDocument)
        {
            return this.SdkModuleInternal.OnFdtPrint(ref xmlDocument);
        }

        /// <summary>
        /// Every ISDKModule member reads this property on each call. If it returns null, any SDK
        /// call throws a NullReferenceException.
        /// </summary>
        protected abstract ISDKModule SdkModuleInternal { get; }

        #region ISDKModuleProvider implementation

        /// <summary>
        /// Cached so that repeated GetSDKModuleInterface calls return the same wrapper instance.
        /// </summary>
        private SdkModulePureWrapper _SdkModulePureWrapper = null;
        object ISDKModuleProvider.GetSDKModuleInterface()
        {
            if (this._SdkModulePureWrapper == null)
            {
                // Wraps this object through its ISDKModule interface rather than
                // SdkModuleInternal, so the forwarders above remain in the call path.
                this._SdkModulePureWrapper = new SdkModulePureWrapper((ISDKModule)this);
            }

            return this._SdkModulePureWrapper;
        }
        #endregion
        #endregion
    }
}
