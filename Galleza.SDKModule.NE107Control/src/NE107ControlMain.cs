/*
 * Hosts a status display as a COM-visible Windows Forms module: the SDK host calls the ISDKModule
 * members, and once the module is both connected and holds a manager, seven SDKObserverIO
 * instances are attached to attributes of one device object. Each observer callback stores its
 * part of the state in fields and then redraws through the embedded NE107Control. That state is
 * the category value, validity and availability, the indicator bitmask, validity and availability,
 * and the label table. The category is shown only while both its availability and validity flags
 * are true, and the indicator text shows the label of the highest set bit of the bitmask.
 * Observers are detached in QueryDisconnect, and Disconnect then drops all references.
 */
namespace Galleza.SDKModule.NE107Control
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Runtime.InteropServices;
	using SDKTYPELIBLib;

    /// <summary>
    /// The Guid attribute and the ClassId constant carry the same value, so change both together.
    /// </summary>
    [Guid("9F041FA8-C5CF-4B61-A22F-5C54F7991489")]
    [ProgId(NE107ControlMain.ProgId)]
    [ComVisible(true)]
    public class NE107ControlMain : System.Windows.Forms.UserControl, ISDKModule
    {
        /// <summary>
        /// Also used as the ProgId attribute argument above, so it must stay a compile-time
        /// constant.
        /// </summary>
        public const string ProgId = "iDTM.TELRALOR.Galleza.SDKMODULE.NE107CONTROL";
        public const string ClassId = "9F041FA8-C5CF-4B61-A22F-5C54F7991489";
        /// <summary>
        /// Both object names are identical, so all seven observers watch attributes of the same
        /// device object and differ only by attribute kind.
        /// </summary>
        private const string _NE107CategoryTLO = "extended_fld_device_status";
        private const string _NE107IndicatorTLO = "extended_fld_device_status";

        private SDKTYPELIBLib.ISDKManager _SDKManager;
        private string _ModuleId;
        /// <summary>
        /// Last received category; it is kept even while hidden so it can be shown as soon as both
        /// category flags become true.
        /// </summary>
        private Galleza.SDKModule.NE107Control.UserControl.enNE107Classification _NE107Category;
        /// <summary>
        /// Raw indicator bitmask from the device; it defaults to 0, which maps to no label until a
        /// value arrives.
        /// </summary>
        private uint _NE107HighestIndicatorValue;
        private enumSDKConnectionState _OnlineState;
        /// <summary>
        /// One observer per watched attribute; all are created together in _InitiateObserver and
        /// unsubscribed and disposed in _DetachObserver.
        /// </summary>
        private SDKObserverIO _NE107CategoryValueObserver;
        private SDKObserverIO _NE107CategoryValidityObserver;
        private SDKObserverIO _NE107CategoryAvailybilityObserver;
        private SDKObserverIO _NE107IndicatorValueObserver;
        private SDKObserverIO _NE107IndicatorValidityObserver;
        private SDKObserverIO _NE107IndicatorAvailabilityObserver;
        private SDKObserverIO _NE107LabelObserver;
        /// <summary>
        /// Maps an indicator bit to its label or help text and is rebuilt from each label update;
        /// null until the first one arrives and again after Disconnect.
        /// </summary>
        private System.Collections.Hashtable _IndicatorLabels;
        private System.Collections.Hashtable _IndicatorHelp;

        /// <summary>
        /// Guards observer creation so it happens once per instance; nothing sets it back to true,
        /// so later connects do not create observers again.
        /// </summary>
        private bool _FirstStartup;

        /// <summary>
        /// Flags from the validity and availability observers; the display code requires both flags
        /// of a pair to be true before showing the indicator or the category.
        /// </summary>
        private bool _IndicatorValid;
        private bool _IndicatorAvailable;
        private bool _CategoryValid;
        private bool _CategoryAvailable;

        private Galleza.SDKModule.NE107Control.UserControl.NE107Control nE107Control1;
        private readonly Color _cBackgroundColor = Color.White;

        /// <summary>
        /// Starts disconnected with an Unknown category and all flags false, so nothing is shown
        /// until observer updates arrive.
        /// </summary>
        public NE107ControlMain ()
        {
            // Initialize global variables
            _IndicatorLabels = null;
            _IndicatorHelp = null;
            _NE107Category = Galleza.SDKModule.NE107Control.UserControl.enNE107Classification.Unknown;
            _OnlineState = enumSDKConnectionState.SDKConnectionStateDisconnected;
            _FirstStartup = true;
            _IndicatorValid = false;
            _IndicatorAvailable = false;
            _CategoryValid = false;
            _CategoryAvailable = false;

            // -----------------------------------------------------------------

            this.SuspendLayout();
            // Layout is suspended around the designer setup so the docked child is laid out once.
            InitializeComponent();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stores the manager and module id; observers start here only if a connected state was
        /// already reported, otherwise OnConnectionStatusChange starts them.
        /// </summary>
        public void Initialize (string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
        {
            _SDKManager = pSDKManager;
            _ModuleId = moduleID;

            if ( _FirstStartup && _OnlineState == enumSDKConnectionState.SDKConnectionStateConnected && _SDKManager != null)
            {
                _InitiateObserver();
                _FirstStartup = false;
            }
        }
        /// <summary>
        /// Passes the new state to the child control before redrawing, because its setters ignore
        /// text and images unless it is connected.
        /// </summary>
        public void OnConnectionStatusChange (string BusID, SDKTYPELIBLib.enumSDKConnectionState iStatus)
        {
            _OnlineState = iStatus;
            // A non-connected state makes the child show the Unknown image and clear its text; the
            // two updates below then restore what the stored flags allow after a reconnect.
            nE107Control1.ConnectionState = iStatus;
            _UpdateIndicatorDisplay();
            _UpdateIndicatorImage();

            // Init observer
            if (_FirstStartup && iStatus == enumSDKConnectionState.SDKConnectionStateConnected && _SDKManager != null)
            {
                _InitiateObserver();
                _FirstStartup = false;
            }

        }
        public bool OnIdle (int lCount)
        {
            return false;
        }

        public enumSDKQueryDisconnectResult QueryDestroyModule (string moduleID)
        {
            // do NOT ask, always allow to detach
            return enumSDKQueryDisconnectResult.SDKQueryDisconnectResultAllowAlways;
        }

        /// <summary>
        /// Observers are unsubscribed and disposed here, before Disconnect clears the references.
        /// </summary>
        public enumSDKQueryDisconnectResult QueryDisconnect ()
        {
            // just detach observer
            _DetachObserver();

            // do NOT ask, always allow to detach
            return enumSDKQueryDisconnectResult.SDKQueryDisconnectResultAllowAlways;
        }

        /// <summary>
        /// Drops references only and relies on QueryDisconnect having already detached the
        /// observers; the flags and the stored category are kept.
        /// </summary>
        public void Disconnect ()
        {
            if (_IndicatorLabels != null)
                _IndicatorLabels.Clear();

            if (_IndicatorHelp != null)
                _IndicatorHelp.Clear();

            _IndicatorLabels = null;
            _IndicatorHelp = null;

            _NE107CategoryValueObserver = null;
            _NE107CategoryValidityObserver = null;
            _NE107CategoryAvailybilityObserver = null;
            _NE107IndicatorValueObserver = null;
            _NE107IndicatorValidityObserver = null;
            _NE107IndicatorAvailabilityObserver = null;
            _NE107LabelObserver = null;

            _SDKManager = null;
        }

        public void LockGUI ()
        {
            // NOT USED, READ-ONLY Module
        }

        public void UnlockGUI ()
        {
            // NOT USED, READ-ONLY Module
        }

        public void OnLanguageIDChange (string bstrNewLanguageID)
        {
        }

        public bool OnFdtPrint (ref string xmlDocument)
        {
            // NOT USED, READ-ONLY Module
            return false;
        }

        public bool OnPrint (ref object PrintData, int lType)
        {
            // NOT USED, READ-ONLY Module
            return false;
        }

        public object GetPersistentData ()
        {
            // no configuration dat to save, no object always
            return null;
        }

        public void SetPersistentData (object varData)
        {
            // no configuration dat to save, nothing to capture here
        }

        public object GetModuleKey ()
        {
            // no key to protect this module, no object always
            return null;
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.nE107Control1 = new Galleza.SDKModule.NE107Control.UserControl.NE107Control();
            this.SuspendLayout();
            // 
            // nE107Control1
            // 
            this.nE107Control1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.nE107Control1.Appearance.Options.UseBackColor = true;
            this.nE107Control1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nE107Control1.Location = new System.Drawing.Point(0, 0);
            this.nE107Control1.Name = "nE107Control1";
            this.nE107Control1.Size = new System.Drawing.Size(200, 32);
            this.nE107Control1.TabIndex = 0;
            // 
            // NE107ControlMain
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.nE107Control1);
            this.Name = "NE107ControlMain";
            this.Size = new System.Drawing.Size(200, 32);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Returns the highest set bit as a value rather than an index, by testing each of the 32
        /// bits from lowest to highest and keeping the last hit. Example: 0x0A (binary 1010)
        /// matches 2 and then 8, so it returns 8; an input of 0 returns 0.
        /// </summary>
        private uint GetHighestBitSet(uint inputValue)
        {
            // inialize real indicator value to return
            uint _IndicatorValue = 1;
            // initialize result value with 0
            uint result = 0;
            
            // check every indicator value
            for (; _IndicatorValue != 0 ; _IndicatorValue <<= 1)
            {
                // check if current indicator bit is set
                if ((inputValue & _IndicatorValue) != 0)
                {
                    // save indicator bit into result value
                    result = _IndicatorValue;
                }
            }
            // return indicator bit
            return(result);
        }

        /// <summary>
        /// Shows the label and help text for the most significant set indicator bit, or clears them
        /// when the indicator is unavailable, invalid or has no label for that bit.
        /// </summary>
        private void _UpdateIndicatorDisplay()
        {

            uint _IndicatorValue = this.GetHighestBitSet(_NE107HighestIndicatorValue);

            // The bit is boxed as ulong for the lookup, so only table keys that are ulong values
            // equal to that bit match.
            if (_IndicatorAvailable && _IndicatorValid && (_IndicatorLabels != null) && _IndicatorLabels.ContainsKey((ulong)_IndicatorValue))
            {
                string Label = (string)_IndicatorLabels[(ulong)_IndicatorValue];
                nE107Control1.NE107Indicator = Label;
                if (_IndicatorHelp != null && _IndicatorHelp.Contains((ulong)_IndicatorValue))
                    nE107Control1.NE107Help = (string)_IndicatorHelp[(ulong)_IndicatorValue];
                else
                    nE107Control1.NE107Help = String.Empty;
            }
            else
            {
                nE107Control1.NE107Help = String.Empty;
                nE107Control1.NE107Indicator = String.Empty;
            }
        }

        /// <summary>
        /// Re-applies the stored category after a connection change; if either flag is false the
        /// child keeps whatever image it already shows.
        /// </summary>
        private void _UpdateIndicatorImage()
        {
            if (_CategoryAvailable && _CategoryValid)
                nE107Control1.NE107Classification = this._NE107Category;
        }

        #region observer stuff

        /// <summary>
        /// Creates, subscribes and enables the seven observers in turn. Each gets a distinct id
        /// from 0 to 6, which SDKObserverIO.Update compares with the callback's hObserver to route
        /// calls. Subscribing before InitializeObserver means any update the SDK delivers while
        /// enabling already reaches the handler. A failing observer reports its own error, and the
        /// rest are still created.
        /// </summary>
        private void _InitiateObserver()
        {
            // NE107Cat category valid
            _NE107CategoryValidityObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                0,
                _NE107CategoryTLO,
                enumSDKStdAttributeObserver.SDKStdAttributeObserverValueValidity,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107CategoryValidityObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107CategoryValidityObserver_OnObserverUpdate);
            _NE107CategoryValidityObserver.InitializeObserver();
            // NE107Cat category available
            _NE107CategoryAvailybilityObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                1,
                _NE107CategoryTLO,
                enumSDKStdAttributeObserver.SDKStdAttributeObserverValueAvailability,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107CategoryAvailybilityObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107CategoryAvailybilityObserver_OnObserverUpdate);
            _NE107CategoryAvailybilityObserver.InitializeObserver();
            // NE107Cat category value
            _NE107CategoryValueObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                2,
                _NE107CategoryTLO,
                enumSDKStdAttributeObserver.sdkobsVarValue,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107CategoryValueObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107CategoryValueObserver_OnObserverUpdate);
            _NE107CategoryValueObserver.InitializeObserver();

            // NE107Ind valid
            _NE107IndicatorValidityObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                3,
                _NE107IndicatorTLO,
                enumSDKStdAttributeObserver.SDKStdAttributeObserverValueValidity,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107IndicatorValidityObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107IndicatorValidityObserver_OnObserverUpdate);
            _NE107IndicatorValidityObserver.InitializeObserver();
            // NE107Ind value
            _NE107IndicatorValueObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                4,
                _NE107IndicatorTLO,
                enumSDKStdAttributeObserver.sdkobsVarValue,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107IndicatorValueObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107IndicatorValueObserver_OnObserverUpdate);
            _NE107IndicatorValueObserver.InitializeObserver();
            // NE107Ind available
            _NE107IndicatorAvailabilityObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                5,
                _NE107IndicatorTLO,
                enumSDKStdAttributeObserver.SDKStdAttributeObserverValueAvailability,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107IndicatorAvailabilityObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107IndicatorAvailabilityObserver_OnObserverUpdate);
            _NE107IndicatorAvailabilityObserver.InitializeObserver();
            // NE107Ind labels
            _NE107LabelObserver = new SDKObserverIO(
                _SDKManager,
                _ModuleId,
                6,
                _NE107IndicatorTLO,
                enumSDKStdAttributeObserver.SDKStdAttributeObserverLabelsHintsMask,
                enumSDKAccessType.SDKAccessTypeRead);
            _NE107LabelObserver.OnObserverUpdate += new SDKObserverIO.ObserverUpdateHandle(this._NE107LabelObserver_OnObserverUpdate);
            _NE107LabelObserver.InitializeObserver();
        }

        /// <summary>
        /// Unsubscribes each handler and releases its SDK attachment; the null checks allow a call
        /// before the observers ever existed. The fields stay set until Disconnect.
        /// </summary>
        private void _DetachObserver()
        {
            if (_NE107CategoryAvailybilityObserver != null)
            {
                _NE107CategoryAvailybilityObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107CategoryAvailybilityObserver_OnObserverUpdate);
                _NE107CategoryAvailybilityObserver.Dispose();
            }
            if (_NE107CategoryValidityObserver != null)
            {
                _NE107CategoryValidityObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107CategoryValidityObserver_OnObserverUpdate);
                _NE107CategoryValidityObserver.Dispose();
            }
            if (_NE107CategoryValueObserver != null)
            {
                _NE107CategoryValueObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107CategoryValueObserver_OnObserverUpdate);
                _NE107CategoryValueObserver.Dispose();
            }
            if (_NE107IndicatorAvailabilityObserver != null)
            {
                _NE107IndicatorAvailabilityObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107IndicatorAvailabilityObserver_OnObserverUpdate);
                _NE107IndicatorAvailabilityObserver.Dispose();
            }
            if (_NE107IndicatorValidityObserver != null)
            {
                _NE107IndicatorValidityObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107IndicatorValidityObserver_OnObserverUpdate);
                _NE107IndicatorValidityObserver.Dispose();
            }
            if (_NE107IndicatorValueObserver != null)
            {
                _NE107IndicatorValueObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107IndicatorValueObserver_OnObserverUpdate);
                _NE107IndicatorValueObserver.Dispose();
            }
            if (_NE107LabelObserver != null)
            {
                _NE107LabelObserver.OnObserverUpdate -= new SDKObserverIO.ObserverUpdateHandle(this._NE107LabelObserver_OnObserverUpdate);
                _NE107LabelObserver.Dispose();
            }
        }
            

        /// <summary>
        /// Unboxes to uint and then casts to the enum, so the value must arrive as a boxed uint,
        /// and any other boxed type throws; 8, for example, becomes Failure. The value is stored
        /// even while hidden.
        /// </summary>
        private void _NE107CategoryValueObserver_OnObserverUpdate(object varNewValue)
        {
            _NE107Category = (Galleza.SDKModule.NE107Control.UserControl.enNE107Classification)(uint)varNewValue;
            if (_CategoryAvailable && _CategoryValid)
                nE107Control1.NE107Classification = _NE107Category;
        }

        private void _NE107CategoryValidityObserver_OnObserverUpdate(object varNewValue)
        {
            // Validity and availability arrive as boxed bools; each of these handlers shows the
            // stored category once both are true.
            _CategoryValid = (bool)varNewValue;
            if (_CategoryAvailable && _CategoryValid)
                nE107Control1.NE107Classification = _NE107Category;
        }
            
        private void _NE107IndicatorValidityObserver_OnObserverUpdate(object varNewValue)
        {
            _IndicatorValid = (bool)varNewValue;
            _UpdateIndicatorDisplay();
        }

        /// <summary>
        /// Any change of the bitmask can change which bit is highest, so the display is recomputed.
        /// </summary>
        private void _NE107IndicatorValueObserver_OnObserverUpdate(object varNewValue)
        {
            _NE107HighestIndicatorValue = (uint)varNewValue;
            _UpdateIndicatorDisplay();
        }

        /// <summary>
        /// Replaces both tables with fresh ones rather than merging, so labels from an earlier
        /// update do not survive. Each row holds the key, label and help text in columns 0, 1 and
        /// 2; on a duplicate key the first row wins.
        /// </summary>
        private void _NE107LabelObserver_OnObserverUpdate(object varNewValue)
        {
            // create new hashtables
            _IndicatorLabels = new Hashtable();
            _IndicatorHelp = new Hashtable();

            object[,] varArray = (object[,])varNewValue;
            for(int i =  0; i< varArray.GetLength(0); i++)
            {
                if(! _IndicatorLabels.ContainsKey(varArray[i, 0]))
                    _IndicatorLabels.Add(varArray[i, 0], varArray[i, 1]);
                if(!_IndicatorHelp.ContainsKey(varArray[i, 0]))
                    _IndicatorHelp.Add(varArray[i, 0], varArray[i, 2]);
            }
            _UpdateIndicatorDisplay();
        }

        private void _NE107CategoryAvailybilityObserver_OnObserverUpdate(object varNewValue)
        {
            _CategoryAvailable = (bool)varNewValue;
            if (_CategoryAvailable && _CategoryValid)
                nE107Control1.NE107Classification = _NE107Category;
        }

        private void _NE107IndicatorAvailabilityObserver_OnObserverUpdate(object varNewValue)
        {
            _IndicatorAvailable = (bool)varNewValue;
            _UpdateIndicatorDisplay();
        }
        
        #endregion
    }
}
