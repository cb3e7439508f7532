/*
 * Parses a numeric attribute whose native value is either a number or a reference to an EDD
 * Variable. A number is written to arguments.Value only when it differs from the current value. A
 * variable reference instead creates a nested SdkNumericValueObserver on that variable's value
 * attribute, and each of its value changes is pushed into this observer through SetValueInternal.
 * Only one referenced observer exists at a time, because a new reference, and Dispose too,
 * unsubscribes and disposes the previous one.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers {
    public class SdkNumericValueObserver : SdkObserver {

        // --- Construction

        internal SdkNumericValueObserver(SdkObserverManager observerManager, EddAccessType accessType, enumSDKStdAttributeObserver attribute, ISDKObserver sdkObserver, object initialValue, System.ComponentModel.ISynchronizeInvoke synchronizeInvokeProvider)
            : base(observerManager, attribute, sdkObserver, initialValue, synchronizeInvokeProvider) {
            // No reference is followed until a parse receives one.
            _ReferencedValueObserver = null;
            _AccessType = accessType;
            _ObserverManager = observerManager;
            AssingParseNativeValueMethod(ParseNativeValueToNumericValue);
        }

        // --- Protected Overridden

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (null != _ReferencedValueObserver) {
                    _ReferencedValueObserver.ValueChanged -= OnReferencedValueObserver_ValueChanged;
                    _ReferencedValueObserver.Dispose();
                    _ReferencedValueObserver = null;
                }
            }
            base.Dispose(disposing);
        }

        // --- Private

        private readonly SdkObserverManager _ObserverManager;
        private readonly EddAccessType _AccessType;
        private SdkObserver _ReferencedValueObserver = null;

        private void ParseNativeValueToNumericValue(ParseNativeValueMethodArgs arguments) {
            if (null != arguments.NativeValue) {
                try {
                    // For references arguments.Value is left unchanged here; the value arrives
                    // later through the nested observer's ValueChanged.
                    if (arguments.NativeValue is ISDKDDObjectReference) {
                        var nativeValue = (ISDKDDObjectReference)arguments.NativeValue;
                        if (nativeValue.Type == enumSDKDDObjectType.enumSDKDDObjectType_VARIABLE) {
                            // The old nested observer is detached before it is disposed, so its
                            // events no longer reach this instance.
                            if (null != _ReferencedValueObserver) {
                                _ReferencedValueObserver.ValueChanged -= OnReferencedValueObserver_ValueChanged;
                                _ReferencedValueObserver.Dispose();
                                _ReferencedValueObserver = null;
                            }

                            var sdkObjectObserver = _ObserverManager.GetSdkObjectObserver(nativeValue.Name, _AccessType);
                            var sdkObserver = _ObserverManager.GetSdkAttributeObserver(sdkObjectObserver, enumSDKStdAttributeObserver.sdkobsVarValue);
                            // The nested observer uses this same parser, so a variable whose value
                            // is itself a reference is followed one level further.
                            _ReferencedValueObserver = new SdkNumericValueObserver(_ObserverManager, _AccessType, enumSDKStdAttributeObserver.sdkobsVarValue, sdkObserver, null, _ObserverManager.SynchronizeInvokeProvider);
                            _ReferencedValueObserver.ValueChanged += OnReferencedValueObserver_ValueChanged;
                            _ReferencedValueObserver.Enabled = true;
                        }
                        else {
                            // Non-variable references end in DbC.Fail through the catch below.
                            throw new InvalidOperationException(String.Format("Reference to EDD Variable is expected, but {0} is received.", nativeValue.Type));
                        }
                    }
                    else if (GuiHelper.IsNumeric(arguments.NativeValue)) {
                        var newValue = arguments.NativeValue;

                        // If equal, then assing the old "Value" to the "args.Value".
                        var oldValue = arguments.Value;
                        // The type check runs before CompareTo so values of different numeric
                        // types count as a change instead of reaching a comparison that would
                        // throw; old Int32 5 with new Double 5.0 assigns the new value, while old
                        // Int32 5 with new Int32 5 leaves arguments.Value as it is.
                        if ((null == oldValue) || (oldValue.GetType() != newValue.GetType()) || (((IComparable)oldValue).CompareTo(newValue) != 0)) {
                            arguments.Value = newValue;
                        }
                    }
                    else {
                        Log.Error(this, "Non numeric value is received: " + arguments.NativeValue.ToString());
                    }
                }
                catch (Exception ex) {
                    DbC.Fail(this, "Failed to parse a numeric attribute value.", ex);
                }
            }
        }

        private void OnReferencedValueObserver_ValueChanged(object sender, EventArgs e) {
            // Forwards the referenced variable's current value as this observer's value.
            SetValueInternal(_ReferencedValueObserver.Value);
        }
    }
}
