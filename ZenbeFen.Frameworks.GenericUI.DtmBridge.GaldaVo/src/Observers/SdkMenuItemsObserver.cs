/*
 * Turns a menu-items attribute, delivered as a two-dimensional array with one row per item, into
 * an IEddMenuItem array for the base SdkObserver. The constructor registers
 * ParseNativeValueToEddMenuItemArray as the parse callback. That callback reads each row's name,
 * qualifiers and type columns and turns the row into an entity reference, a layout break, a
 * separator or a static text item. Static text items need their own string values, so one label
 * observer per name is created the first time that name is seen and cached in
 * _StaticTextObservers. On each change of a cached label, the last raw array is resubmitted so the
 * list can be rebuilt with the current text, and Dispose tears those label observers down.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;
using System.Collections;
using System.Collections.Specialized;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers {
    public class SdkMenuItemsObserver : SdkObserver {

        // --- Construction

        internal SdkMenuItemsObserver(SdkObserverManager observerManager, EddAccessType accessType, ISDKObserver sdkMenuItemsObserver, IEddMenuItem[] initialValue, System.ComponentModel.ISynchronizeInvoke synchronizeInvokeProvider)
            : base(observerManager, enumSDKStdAttributeObserver.sdkobsProcMenuitems, sdkMenuItemsObserver, initialValue, synchronizeInvokeProvider) {
            _AccessType = accessType;
            _ObserverManager = observerManager;
            // Hands the parse callback to the base class; the access type and manager are kept
            // because string items later create their own observers with them.
            AssingParseNativeValueMethod(ParseNativeValueToEddMenuItemArray);
        }

        // --- Protected Overridden

        protected override void Dispose(bool disposing) {
            // Cached label observers are released only on an explicit dispose, while the stored
            // native array is dropped on both paths.
            if (disposing) {
                if (null != _StaticTextObservers) {
                    foreach (EddLabelObserver staticTextObserver in _StaticTextObservers.Values) {
                        if (null != staticTextObserver) {
                            staticTextObserver.Dispose();
                        }
                    }
                    // Nulling the dictionary also makes any later parse leave string items out,
                    // since the String case checks it for null first.
                    _StaticTextObservers = null;
                }
            }
            _LastNativeValue = null;
            base.Dispose(disposing);
        }

        // --- Private

        private readonly SdkObserverManager _ObserverManager;
        private readonly EddAccessType _AccessType;
        /// <summary>
        /// Keyed by the string item's name, it holds one EddLabelObserver per distinct name so
        /// repeated parses reuse it instead of creating another.
        /// </summary>
        private HybridDictionary _StaticTextObservers = new HybridDictionary();
        /// <summary>
        /// Last cloned native array, kept so a change of a static text can resubmit it.
        /// </summary>
        private Array _LastNativeValue = null;

        private void ParseNativeValueToEddMenuItemArray(ParseNativeValueMethodArgs arguments) {
            // A null native value leaves the arguments untouched.
            if (null != arguments.NativeValue) {
                try {
                    DbC.Require(this, arguments.NativeValue is Array, "The native value isn't an Array.");

                    Array nativeValue;
                    // The clone is taken under the incoming array's SyncRoot so code locking the
                    // same root cannot change it mid-copy; Array.Clone is shallow, so elements are
                    // shared but the array itself belongs to this parse.
                    lock (((Array)arguments.NativeValue).SyncRoot) {
                        nativeValue = ((Array)arguments.NativeValue).Clone() as Array;
                    }

                    // Rows are items, and the first three columns of each row, counted from the
                    // lower bound of dimension 1, are name, qualifiers and type. Extra columns are
                    // ignored, and fewer than three make GetValue throw, which ends in DbC.Fail.
                    DbC.Require(this, nativeValue.Rank == 2, "The native value isn't a 2-dimensional Array.");

                    // Fix the last native value the first thing
                    _LastNativeValue = nativeValue;

                    // Convert the native value to the expected distributive form.
                    ArrayList menuItems = new ArrayList();
                    // Bounds are read from the array itself, so arrays whose lower bound is not
                    // zero are walked correctly, and an array with no rows yields an empty result.
                    for (int idx = nativeValue.GetLowerBound(0), cnt = nativeValue.GetUpperBound(0); idx <= cnt; ++idx) {
                        object itemName = nativeValue.GetValue(idx, nativeValue.GetLowerBound(1));
                        object itemQualifiers = nativeValue.GetValue(idx, nativeValue.GetLowerBound(1) + 1);
                        object itemType = nativeValue.GetValue(idx, nativeValue.GetLowerBound(1) + 2);

                        string itemSdkName = (itemName != null) ? itemName.ToString() : string.Empty;
                        // Convert.ToInt32 turns a null cell into 0, so a missing qualifier or type
                        // cell becomes the enum value 0 instead of throwing.
                        enumSDKDDMenuItemQualifiers itemSdkQualifiers = (enumSDKDDMenuItemQualifiers)Convert.ToInt32(itemQualifiers);
                        enumSDKDDMenuItemType itemSdkType = (enumSDKDDMenuItemType)Convert.ToInt32(itemType);

                        // Example: a row ("Var1", READONLY | DEFAULT, Variable) becomes an
                        // EddEntityMenuItem referencing ("Var1", Variable) with the flags
                        // Display_Only | Default.
                        switch (itemSdkType) {
                            case enumSDKDDMenuItemType.enumSDKDDMenuItemType_Variable: // Variable
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_ENUMBIT:    // Bit-enumeration Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_ENUMERATION: // Enumeration Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_BIT: // Bit Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_MENU: // Menu Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_DATA_ARRAY: // Data Array Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_RECORD: // Record Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_ITEM_ARRAY: // Item Array Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_COLLECTION: // Collection Rvi
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_METHOD: // Method
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_CHART:
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_GRAPH:
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_GRID:
                                EddEntityType itemRviType;
                                // Maps the SDK type to the matching EddEntityType; the outer case
                                // list and this switch must name the same members.
                                switch (itemSdkType) {
                                    case enumSDKDDMenuItemType.enumSDKDDMenuItemType_Variable: // Variable
                                        itemRviType = EddEntityType.Variable;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_ENUMBIT: // Bit-enumeration
                                        itemRviType = EddEntityType.BitEnumeration;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_ENUMERATION: // Enumeration
                                        itemRviType = EddEntityType.Enumeration;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_BIT: // Bit
                                        itemRviType = EddEntityType.Bit;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_MENU: // Menu
                                        itemRviType = EddEntityType.Menu;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_DATA_ARRAY: // Data Array
                                        itemRviType = EddEntityType.Array;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_RECORD: // Record
                                        itemRviType = EddEntityType.Record;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_ITEM_ARRAY: // Item Array
                                        itemRviType = EddEntityType.ItemArray;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_COLLECTION: // Collection
                                        itemRviType = EddEntityType.Collection;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_METHOD: // Method
                                        itemRviType = EddEntityType.EddTypeMethod;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_CHART:
                                        itemRviType = EddEntityType.EddChart;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_GRAPH:
                                        itemRviType = EddEntityType.Graph;
                                        break;
                                    case enumSDKDDMenuItemType.enumSDK_DDMIT_GRID:
                                        itemRviType = EddEntityType.Grid;
                                        break;
                                    default:
                                        throw new Exception("idiot");
                                }
                                // Entity items need a name to build a reference, so rows without
                                // one are logged and dropped, and the result can be shorter than
                                // the row count.
                                if (itemSdkName != string.Empty) {
                                    EddMenuItemQualifiers itemQualifierFlags = EddMenuItemQualifiers.None;
                                    // Each SDK qualifier bit is translated to its own Edd flag,
                                    // with READONLY becoming Display_Only and DENY_WRITE becoming
                                    // CannotWrite; a value equal to NONE skips every check and
                                    // stays None.
                                    if (enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_NONE != itemSdkQualifiers) {
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_READONLY & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_READONLY) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.Display_Only;
                                        }
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_DEFAULT & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_DEFAULT) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.Default;
                                        }
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_DENY_WRITE & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_DENY_WRITE) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.CannotWrite;
                                        }
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_LOCAL & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_LOCAL) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.Local;
                                        }
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_RESPONSE_CODE & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_RESPONSE_CODE) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.ResponseCode;
                                        }
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_STANDARD & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_STANDARD) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.Standard;
                                        }
                                        if ((enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_INHIBIT & itemSdkQualifiers) == enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_INHIBIT) {
                                            itemQualifierFlags |= EddMenuItemQualifiers.Inhibit;
                                        }
                                    }
                                    EddEntityRef itemRviRef = new EddEntityRef(itemSdkName, itemRviType);
                                    EddEntityMenuItem itemRvi = new EddEntityMenuItem(itemRviRef, itemQualifierFlags);
                                    menuItems.Add(itemRvi);
                                }
                                else {
                                    Log.Warn(this, string.Format("A MenuItem ignored. The name of item at index {0} is empty: Name = {1}, Type = {2}, Qualifiers = {3}.", idx, itemSdkName, itemSdkType, itemSdkQualifiers));
                                }
                                break;

                            // Layout markers carry no name or qualifiers and are kept even when
                            // the name cell is empty.
                            case enumSDKDDMenuItemType.enumSDK_DDMIT_COLUMN_BREAK: // Column Break
                                menuItems.Add(new EddColumnBreakMenuItem());
                                break;

                            case enumSDKDDMenuItemType.enumSDK_DDMIT_ROW_BREAK: // Row Break
                                menuItems.Add(new EddRowBreakMenuItem());
                                break;

                            case enumSDKDDMenuItemType.enumSDK_DDMIT_SEPARATOR: // Separator
                                menuItems.Add(new EddSeparatorMenuItem());
                                break;

                            case enumSDKDDMenuItemType.enumSDK_DDMIT_STRING: // String
                                // After Dispose the dictionary is null, and string rows are then
                                // left out of the list.
                                if (null == _StaticTextObservers) break;

                                // The item name is the key of the label observer, whose current
                                // Value becomes the displayed text.
                                EddLabelObserver staticTextObserver = _StaticTextObservers[itemSdkName] as EddLabelObserver;
                                if (null != staticTextObserver) {
                                    menuItems.Add(new EddStaticTextMenuItem(staticTextObserver.Value));
                                }
                                else {
                                    // No new observer is created on a disposed instance, so the
                                    // row is dropped.
                                    if (IsDisposed) break;

                                    // The first time a name appears its text is not known, so an
                                    // empty placeholder is listed. The new observer is cached
                                    // before it is enabled, and its ValueChanged handler resubmits
                                    // the array so that the next parse finds it and uses the real
                                    // text.
                                    menuItems.Add(new EddStaticTextMenuItem(string.Empty));
                                    staticTextObserver = CreateStaticTextObserver(itemSdkName, _AccessType);
                                    _StaticTextObservers[itemSdkName] = staticTextObserver;
                                    staticTextObserver.ValueChanged += OnStaticTextItemObserverValueChanged;
                                    staticTextObserver.Enabled = true;
                                }
                                break;

                            default:
                                // Unknown types are logged and skipped instead of failing the
                                // whole list.
                                Log.Error(this, string.Format("The type of item at index {0} isn't supported: Name = {1}, Type = {2}, Qualifiers = {3}.", idx, itemSdkName, itemSdkType, itemSdkQualifiers));
                                break;
                        }
                    }
                    // Only menu item objects were added, so every element converts to
                    // IEddMenuItem.
                    var newValue = menuItems.ToArray(typeof(IEddMenuItem)) as IEddMenuItem[];

                    // If equal to the old value, then assign the old "Value" to the "args.Value".
                    var oldValue = arguments.Value as IEddMenuItem[];
                    // arguments.Value is replaced only when the length differs or some element
                    // compares unequal, and an identical list leaves the old array in place; for
                    // old [A, B] and new [A, C], index 1 differs and the new array is assigned.
                    if (oldValue.Length != newValue.Length) {
                        arguments.Value = newValue;
                    }
                    else {
                        for (int i = 0; i < oldValue.Length; i++) {
                            if (((IComparable)oldValue[i]).CompareTo(newValue[i]) != 0) {
                                arguments.Value = newValue;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    // Any failure, including a non-array or a non two-dimensional input, is
                    // reported through DbC.Fail, and since assignment is the last step
                    // arguments.Value is not replaced.
                    DbC.Fail(this, "Failed to parse menu items list attribute.", ex);
                }
            }
        }

        private void OnStaticTextItemObserverValueChanged(object sender, EventArgs e) {
            // Resubmits the last raw array through SetValueInternal so the list is rebuilt with
            // the changed label text; before the first parse there is nothing to resubmit.
            if (null != _LastNativeValue) {
                SetValueInternal(_LastNativeValue);
            }
        }

        /// <summary>
        /// Builds an EddLabelObserver over the string-value attribute of the named item, wrapped in
        /// a plain SdkObserver with an empty initial value; the caller subscribes to it and enables
        /// it.
        /// </summary>
        private EddLabelObserver CreateStaticTextObserver(string staticTextId, EddAccessType accessType) {
            var sdkObjectObserver = _ObserverManager.GetSdkObjectObserver(staticTextId, accessType);
            var sdkObserver = _ObserverManager.GetSdkAttributeObserver(sdkObjectObserver, enumSDKStdAttributeObserver.enumSDK_DD_ITEM_STRING_VALUE);
            var cmdObserver = new SdkObserver(_ObserverManager, enumSDKStdAttributeObserver.enumSDK_DD_ITEM_STRING_VALUE, sdkObserver, string.Empty, _ObserverManager.SynchronizeInvokeProvider);
            return new EddLabelObserver(cmdObserver);
        }
    }
}
