/*
 * Keeps one attribute of an SDK-side object in sync with a managed observer. It converts each raw
 * value the SDK sends into the EDD data type used by the rest of the GUI. The constructor
 * registers the callback wrapper with the SDK observer, then enables it. It also picks one
 * ParseNativeValueToXXX method for the attribute and registers it with the base class through the
 * AssingParseNativeValueMethod overload. Each parser reads arguments.NativeValue and writes
 * arguments.Value only when the converted result differs from what Value already holds; conversion
 * failures go to DbC.Fail. Dispose disables and detaches the SDK registration that the constructor
 * made, using the handle that Attach returned.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

using SDKTYPELIBLib;


namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
    /// <summary>
    /// Represents an SDK observer.
    /// </summary>
    public partial class SdkObserver : ObserverBase, ISDKObserverCallback
    {
        #region Fields

        /// <summary>
        /// Holds the SDK observer object.
        /// </summary>
        private ISDKObserver _SdkObserver;

        /// <summary>
        /// Holds the SDK observer callback handle.
        /// </summary>
        private readonly int _SdkObserverCallbackHandle;
        
        /// <summary>
        /// Holds the SDK observer callback wrapper.
        /// </summary>
        private readonly SdkObserverCallbackPureWrapper _Callback;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="GaldaVo.Observers.SdkObserver"/> class.
        /// </summary>
        /// <param name="manager">
        /// The observer's manager.
        /// </param>
        /// <param name="attribute">
        /// The observed attribute.
        /// </param>
        /// <param name="sdkObserver">
        /// The sdk observer object.
        /// </param>
        /// <param name="initialValue">
        /// The observer's initial value.
        /// </param>
        /// <param name="synchronizeInvokeProvider">
        /// Synchronize invoke object used for callbacks.
        /// </param>
        internal SdkObserver(
            ObserverManagerBase manager,
            enumSDKStdAttributeObserver attribute, ISDKObserver sdkObserver,
            object initialValue, ISynchronizeInvoke synchronizeInvokeProvider)
            : base(manager, initialValue)
        {
            // The wrapper is built before Attach because the Callback property handed to Attach
            // returns this field; if this line came after Attach, Attach would receive null.
            _Callback = new SdkObserverCallbackPureWrapper(this);

            // The invoke provider and the attribute's parser are set up before Attach and Enable,
            // so both are in place if the SDK delivers an update as soon as the observer is
            // enabled.
            AssignSynchronizeInvokeProvider(synchronizeInvokeProvider);
            // Unknown attributes fail inside this call, before the SDK observer is stored or
            // attached.
            AssingParseNativeValueMethod(attribute);
            _SdkObserver = sdkObserver;
            // GetHashCode() is passed as the observer id, and Update later asserts that incoming
            // calls carry this same id. The returned handle is kept for the Enable, Disable and
            // Detach calls.
            _SdkObserverCallbackHandle = _SdkObserver.Attach(GetHashCode(), this.Callback);
            // Enable uses the handle from Attach; Dispose undoes this with Disable before Detach.
            _SdkObserver.Enable(_SdkObserverCallbackHandle);
        }

        #endregion


        #region Overriden - Dispose, OnValueChanged

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers.ObserverBase"/> object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The SDK observer is touched only on the disposing path; a call with false goes
            // straight to the base class.
            if (disposing)
            {
                // The field is copied to a local and cleared first, so a second Dispose finds null
                // and skips the SDK calls instead of detaching the same handle twice.
                ISDKObserver sdkObserver = _SdkObserver;
                _SdkObserver = null;

                if (sdkObserver != null)
                {
                    try
                    {
                        // Disable comes before Detach, reversing the constructor's Attach then
                        // Enable order, and both calls use the handle stored by the constructor.
                        sdkObserver.Disable(_SdkObserverCallbackHandle);
                        sdkObserver.Detach(_SdkObserverCallbackHandle);
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and not rethrown, so a failing SDK call still
                        // lets base.Dispose run below.
                        Log.Error(this, "Caught a exception when detaching an SDKObserver.", ex);
                    }
                }
            }

            // Runs on every path, including when the SDK calls above threw and were logged.
            base.Dispose(disposing);
        }

        #endregion


        #region ISDKObserverCallback Members

        /// <summary>
        /// Updates the value associated with the interface. Any interface that is interested in observing something must implement this function.
        /// </summary>
        /// <param name="hObserver">
        /// The handle received from ISDKObserver::Attach(). The handle is the identifier that lets you differentiate between observers that are sharing the same interface.
        /// </param>
        /// <param name="varNewValue">
        /// The new value.
        /// </param>
        public void Update(int hObserver, object varNewValue)
        {
            // The constructor passed GetHashCode() to Attach, so an update whose hObserver is a
            // different value is asserted as not meant for this instance; the value is still
            // passed on below.
            DbC.Assert(this, hObserver == GetHashCode(), "False update is received.");
            // The raw SDK value goes to the base class unchanged; conversion happens in the parser
            // chosen by AssingParseNativeValueMethod.
            SetValue(varNewValue);
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the related callback object.
        /// </summary>
        /// <value>The SDK observer callback.</value>
        public ISDKObserverCallback Callback
        {
            // Returns the wrapper object, not this instance, so the SDK holds the wrapper that was
            // built with this observer.
            get { return _Callback; }
        }

        #endregion


        #region Private Methods - AssingParseNativeValueMethod, ParseNativeValueToXXX

        /// <summary>
        /// Assigns the appropriate ParseNativeValueXXX method.
        /// </summary>
        /// <param name="attribute">
        /// An attribute enumerator.
        /// </param>
        private void AssingParseNativeValueMethod(enumSDKStdAttributeObserver attribute)
        {
            // Maps each attribute to the parser that matches the shape of its raw value. Several
            // attributes share one parser; for example Caption, Minimum and sdkobsVarUnit all go
            // through ParseNativeValueToString. The parser is stored by the overload taking a
            // method, so a later change of this mapping changes how every update for that
            // attribute is converted.
            switch (attribute)
            {
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Caption:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_DDItemNameVariable:
                case enumSDKStdAttributeObserver.sdkobsCommonLabel:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_LabelNumber:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Minimum:
                case enumSDKStdAttributeObserver.sdkobsVarUnit:
                case enumSDKStdAttributeObserver.sdkobsVarDispformat:
                case enumSDKStdAttributeObserver.sdkobsVarEditformat:
                case enumSDKStdAttributeObserver.sdkobsCommonHelp:
                case enumSDKStdAttributeObserver.sdkobsCommonStyle:
                case enumSDKStdAttributeObserver.CMM_ATTR_DD_ENUMSHORTLIST:
                    // Text-like attributes, including Minimum and the enum short list, are kept as
                    // their ToString() result.
                    AssingParseNativeValueMethod(ParseNativeValueToString);
                    break;

                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Direction:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_ShowAsTime:
                case enumSDKStdAttributeObserver.sdkobsEmphasisEmphasis:
                case enumSDKStdAttributeObserver.sdkobsItemValid:
                    // These attributes arrive as numbers, and the parser treats any nonzero value
                    // as true.
                    AssingParseNativeValueMethod(ParseNativeValueToBoolean);
                    break;

                case enumSDKStdAttributeObserver.sdkobsVarDispitems:
                    AssingParseNativeValueMethod(ParseNativeValueToEddEditDisplayItemArray);
                    break;

                case enumSDKStdAttributeObserver.sdkobsVarEnumitems:
                    AssingParseNativeValueMethod(ParseNativeValueToEddEnumItemArray);
                    break;

                case enumSDKStdAttributeObserver.sdkobsVarHandlingflag:
                    AssingParseNativeValueMethod(ParseNativeValueToEddHandlingFlags);
                    break;

                case enumSDKStdAttributeObserver.sdkobsGridOrientation:
                    AssingParseNativeValueMethod(ParseNativeValueToEddOrientation);
                    break;

                case enumSDKStdAttributeObserver.sdkobsVarRanges:
                    AssingParseNativeValueMethod(ParseNativeValueToEddRangeIntervalArray);
                    break;

                case enumSDKStdAttributeObserver.sdkobsVarState:
                    AssingParseNativeValueMethod(ParseNativeValueToEddEntityStatus);
                    break;

                case enumSDKStdAttributeObserver.sdkobsCmdAxisRef:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_YAxisRef:
                case enumSDKStdAttributeObserver.sdkobsVarRef:
                case enumSDKStdAttributeObserver.sdkobsImageRef:
                    // All four reference attributes share one parser, which yields null when the
                    // SDK reports a type of -1.
                    AssingParseNativeValueMethod(ParseNativeValueToEddEntityRef);
                    break;

                case enumSDKStdAttributeObserver.sdkobsAxisScaling:
                    AssingParseNativeValueMethod(ParseNativeValueToEddAxisScalingType);
                    break;

                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_NumberOfPoints:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Waveform_X_Repeats:
                case enumSDKStdAttributeObserver.sdkobsProcCycletime:
                case enumSDKStdAttributeObserver.sdkobsVarLength:
                    // Count and length attributes are converted with Convert.ToInt32.
                    AssingParseNativeValueMethod(ParseNativeValueToInteger);
                    break;

                case enumSDKStdAttributeObserver.sdkobsGraphLinecolor:
                    AssingParseNativeValueMethod(ParseNativeValueToColor);
                    break;

                case enumSDKStdAttributeObserver.sdkobsGraphLinetype:
                    AssingParseNativeValueMethod(ParseNativeValueToEddLineType);
                    break;

                case enumSDKStdAttributeObserver.sdkobsProcCollMembers:
                    AssingParseNativeValueMethod(ParseNativeValueToEddMemberArray);
                    break;

                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MinimumNamedSize:
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_NamedSize:
                case enumSDKStdAttributeObserver.sdkobsCommonSize1:
                case enumSDKStdAttributeObserver.sdkobsCommonSize2:
                    // All four size attributes map the same seven named SDK sizes onto
                    // EddSizeType.
                    AssingParseNativeValueMethod(ParseNativeValueToEddSizeType);
                    break;

                // Parsed by the subclass that observes the attribute.
                case enumSDKStdAttributeObserver.sdkobsMax:
                case enumSDKStdAttributeObserver.sdkobsMin:
                case enumSDKStdAttributeObserver.sdkobsVarType:
                case enumSDKStdAttributeObserver.sdkobsVarValue:
                case enumSDKStdAttributeObserver.sdkobsImageData:
                case enumSDKStdAttributeObserver.sdkobsProcMenuitems:
                case enumSDKStdAttributeObserver.sdkobsGridGridCtrl:
                case enumSDKStdAttributeObserver.sdkobsGraphKeypoints:
                case enumSDKStdAttributeObserver.sdkDisplayVariableData:
                case enumSDKStdAttributeObserver.sdkDisplayVariableWaveFormType:
                case enumSDKStdAttributeObserver.daqChartType:
                case enumSDKStdAttributeObserver.daqUserLevel:
                    break;

                // This case and the eight below it assign no parser and, unlike the default
                // branch, do not call DbC.Fail, so an observer for them is still created.
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Legacy_Label:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_Contained_By:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_ExpressionElements:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_NamespaceCategory:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_NamespaceScope:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_NamespaceType:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_ScalarRef:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_ValidTargetObjectClasses:
                    // Not supported: SDT doesn't support this attribute.
                    break;
                case enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_ValidTargetObjectScopes:
                    // Not supported: SDT doesn't support this attribute.
                    break;

                default:
                    // Any attribute not listed above is reported through DbC.Fail with the
                    // attribute's name formatted into the message.
                    DbC.Fail(this, string.Format("Parsing of '{0}' attribute value is not supported.", attribute));
                    break;
            }
        }

        /// <summary>
        /// Native value to string parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToString(ParseNativeValueMethodArgs arguments)
        {
            // A null native value is ignored here and in every other parser, so Value keeps its
            // previous content.
            if (arguments.NativeValue != null)
            {
                string converted = arguments.NativeValue.ToString();
                // The cached Value may be null because the string cast accepts null; the first
                // non-null update then always differs and is stored.
                if ((string)arguments.Value != converted)
                {
                    arguments.Value = converted;
                }
            }
        }

        /// <summary>
        /// Native value to boolean parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToBoolean(ParseNativeValueMethodArgs arguments)
        {
            // Value is unboxed as bool below, so it must already hold a bool; a null there throws
            // inside the try and is reported by DbC.Fail.
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Any nonzero integer means true. For example -1 or 1 gives true and 0 gives
                    // false; a value Convert cannot turn into an int throws and is reported.
                    bool converted = Convert.ToInt32(arguments.NativeValue) != 0;
                    if ((bool)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse a boolean attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to integer parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToInteger(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Convert.ToInt32 rounds fractional input to the nearest even integer, so 2.5
                    // gives 2 and 3.5 gives 4; input outside the int range throws and is reported.
                    int converted = Convert.ToInt32(arguments.NativeValue);
                    if ((int)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse an integer attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to color parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToColor(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Convert.ToUInt32 rejects negative input with an OverflowException, which the
                    // catch reports through DbC.Fail.
                    uint colorValue = Convert.ToUInt32(arguments.NativeValue);
                    Color converted;
                    // Only the low 24 bits are tested, so 0x00FFFFFF and 0xFFFFFFFF both become
                    // Color.Empty whatever the top byte holds.
                    if ((colorValue & 0xFFFFFF) == 0xFFFFFF)
                    {
                        converted = Color.Empty;
                    }
                    else
                    {
                        // A value whose top byte is zero would give a fully transparent colour, so
                        // alpha is forced to 0xFF. For example 0x000000FF becomes 0xFF0000FF.
                        if ((colorValue & 0xFF000000) == 0)
                        {
                            colorValue |= 0xFF000000;
                        }
                        // Color.FromArgb(int) reads alpha from bits 24 to 31, red from 16 to 23,
                        // green from 8 to 15 and blue from 0 to 7. So 0xFF0000FF yields A=255,
                        // R=0, G=0, B=255.
                        converted = Color.FromArgb((int)colorValue);
                    }
                    // Value must already hold a boxed Color for this unboxing; Color.Empty
                    // compares unequal to an opaque colour with the same RGB.
                    if ((Color)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse a color attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to edit display item array parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddEditDisplayItemArray(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // The raw value must be an Array; otherwise DbC.Require is expected to stop
                    // the parse, which the catch reports.
                    DbC.Require(this, arguments.NativeValue is Array, "The native value isn't an Array.");

                    Array nativeValue = null;
                    // The array is cloned under its SyncRoot lock, and the rest of the method
                    // reads only the copy. Array.Clone is shallow, so the elements themselves are
                    // shared.
                    lock (((Array)arguments.NativeValue).SyncRoot)
                    {
                        nativeValue = ((Array)arguments.NativeValue).Clone() as Array;
                    }

                    // Each row is one item and its first three columns are read as name, type and
                    // flags.
                    DbC.Require(this, nativeValue.Rank == 2, "The native value isn't a 2-dimensional Array.");

                    ArrayList convertedList = new ArrayList();
                    // Rows are walked from the array's lower to upper bound, so arrays whose
                    // bounds do not start at zero are handled too.
                    for (int itemIndex64 = nativeValue.GetLowerBound(0); itemIndex64 <= nativeValue.GetUpperBound(0); ++itemIndex64)
                    {
                        // Columns are addressed relative to GetLowerBound(1), so a one-based array
                        // reads the same three columns as a zero-based one.
                        object rawName = nativeValue.GetValue(itemIndex64, nativeValue.GetLowerBound(1));
                        object rawType = nativeValue.GetValue(itemIndex64, nativeValue.GetLowerBound(1) + 1);
                        object rawFlags = nativeValue.GetValue(itemIndex64, nativeValue.GetLowerBound(1) + 2);

                        string name = rawName != null ? rawName.ToString() : string.Empty;
                        // Type and flags are converted to int and then cast to the SDK enums; a
                        // value not defined in the enum still casts and simply fails the Variable
                        // test below.
                        enumSDKDDMenuItemType type = (enumSDKDDMenuItemType)Convert.ToInt32(rawType);
                        enumSDKHandlingFlags flags = (enumSDKHandlingFlags)Convert.ToInt32(rawFlags);

                        // Only rows with a non-empty name and type Variable are accepted.
                        if (name != string.Empty && type == enumSDKDDMenuItemType.enumSDKDDMenuItemType_Variable)
                        {
                            // The item is visible only when the Write bits are not all set in the
                            // flags. For example, flags equal to Write give false, and Read alone
                            // gives true.
                            bool visibility = (flags & enumSDKHandlingFlags.enumSDKHandlingFlags_Write) != enumSDKHandlingFlags.enumSDKHandlingFlags_Write;
                            EddEntityRef varRef = new EddEntityRef(name, EddEntityType.EddTypeVar);
                            EddEditDisplayItem editDisplayItem = new EddEditDisplayItem(varRef, visibility);
                            convertedList.Add(editDisplayItem);
                        }
                        else
                        {
                            // A single bad row aborts the whole conversion, so Value keeps its old
                            // array and the error is reported through DbC.Fail.
                            throw new InvalidOperationException(string.Format(
                                "The item at index {0} isn't a Variable: Name = {1}, Type = {2}, Flags = {3}."
                                , itemIndex64, name, type, flags));
                        }
                    }
                    // ToArray with the element type yields a typed IEddEditDisplayItem[] that
                    // matches the cast used for the cached array.
                    IEddEditDisplayItem[] converted = (IEddEditDisplayItem[])convertedList.ToArray(typeof(IEddEditDisplayItem));
                    // Value must already hold an array, possibly empty, for the length comparison;
                    // a null there throws inside the try and is reported.
                    IEddEditDisplayItem[] cached = (IEddEditDisplayItem[])arguments.Value;
                    // A length change replaces the cached array at once. Otherwise the arrays are
                    // compared item by item.
                    if (cached.Length != converted.Length)
                    {
                        arguments.Value = converted;
                    }
                    else
                    {
                        for (int itemIndex64 = 0; itemIndex64 < cached.Length; ++itemIndex64)
                        {
                            // The first position where CompareTo is nonzero replaces the whole
                            // array and stops the loop. Equal arrays leave Value untouched.
                            if (cached[itemIndex64].CompareTo(converted[itemIndex64]) != 0)
                            {
                                arguments.Value = converted;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse edit display items attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to enum items array parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddEnumItemArray(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    DbC.Require(this, arguments.NativeValue is Array, "The native value isn't an Array.");

                    Array nativeValue = null;
                    lock (((Array)arguments.NativeValue).SyncRoot)
                    {
                        nativeValue = ((Array)arguments.NativeValue).Clone() as Array;
                    }

                    DbC.Require(this, nativeValue.Rank == 2, "The native value isn't a 2-dimensional Array.");

                    ArrayList convertedList = new ArrayList();

                    // The width of the second dimension decides which columns exist: 2 gives value
                    // and label, 3 adds help.
                    int secondDimensionLength = nativeValue.GetLength(1);
                    for (int itemIndex64 = nativeValue.GetLowerBound(0); itemIndex64 <= nativeValue.GetUpperBound(0); ++itemIndex64)
                    {
                        object rawValue = null;
                        object rawLabel = null;
                        object rawHelp = null;

                        // With any other width all three raw values stay null, and the row is then
                        // judged by the IsInteger check below.
                        if (secondDimensionLength == 2 || secondDimensionLength == 3)
                        {
                            rawValue = nativeValue.GetValue(itemIndex64, nativeValue.GetLowerBound(1));
                            rawLabel = nativeValue.GetValue(itemIndex64, nativeValue.GetLowerBound(1) + 1);
                            if (secondDimensionLength == 3)
                            {
                                rawHelp = nativeValue.GetValue(itemIndex64, nativeValue.GetLowerBound(1) + 2);
                            }
                        }

                        // A missing label or help becomes an empty string, never null.
                        string label = rawLabel != null ? rawLabel.ToString() : string.Empty;
                        string help = rawHelp != null ? rawHelp.ToString() : string.Empty;

                        // Only integer values are accepted; the raw object is passed to
                        // EddEnumItem without conversion.
                        if (GuiHelper.IsInteger(rawValue))
                        {
                            EddEnumItem enumItem = new EddEnumItem(rawValue, label, help);
                            convertedList.Add(enumItem);
                        }
                        else
                        {
                            // One non-integer row aborts the whole list, so Value keeps its
                            // previous items and the error is reported.
                            throw new InvalidOperationException(string.Format(
                                "The item at index {0} has non-integer value: Value = {1}, Label = {2}, Help = {3}."
                                , itemIndex64, rawValue, label, help));
                        }
                    }
                    // The typed array is built from the collected EddEnumItem objects in row
                    // order.
                    IEddEnumItem[] converted = (IEddEnumItem[])convertedList.ToArray(typeof(IEddEnumItem));

                    IEddEnumItem[] cached = (IEddEnumItem[])arguments.Value;
                    // Same replace rule as the edit display items: a length change or the first
                    // CompareTo mismatch replaces the whole cached array.
                    if (cached.Length != converted.Length)
                    {
                        arguments.Value = converted;
                    }
                    else
                    {
                        for (int itemIndex64 = 0; itemIndex64 < cached.Length; ++itemIndex64)
                        {
                            if (cached[itemIndex64].CompareTo(converted[itemIndex64]) != 0)
                            {
                                arguments.Value = converted;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse enum items list attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to item's handling flags parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddHandlingFlags(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // The raw value is cast to the SDK flag enum after Convert.ToInt32, so the
                    // switch compares whole values and not individual bits.
                    enumSDKHandlingFlags nativeValue = (enumSDKHandlingFlags)Convert.ToInt32(arguments.NativeValue);
                    EddHandlingFlags converted;

                    // Only the three exact values Read, Write and Read_Write are recognised;
                    // Read_Write maps to both EDD flags combined.
                    switch (nativeValue)
                    {
                        case enumSDKHandlingFlags.enumSDKHandlingFlags_Read:
                            converted = EddHandlingFlags.HandlingRead;
                            break;

                        case enumSDKHandlingFlags.enumSDKHandlingFlags_Write:
                            converted = EddHandlingFlags.HandlingWrite;
                            break;

                        case enumSDKHandlingFlags.enumSDKHandlingFlags_Read_Write:
                            converted = EddHandlingFlags.HandlingRead | EddHandlingFlags.HandlingWrite;
                            break;

                        // Any other value, including zero or other bit mixes, throws and ends up
                        // in DbC.Fail.
                        default:
                            throw new InvalidOperationException(
                                string.Format("Unknown native value is received: {0}.",
                                nativeValue));
                    }

                    if ((EddHandlingFlags)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse handling attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD lay-out orientation parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddOrientation(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Only Horizontal and Vertical are mapped; any other integer throws and is
                    // reported.
                    enumSDKDDOrientation nativeValue = (enumSDKDDOrientation)Convert.ToInt32(arguments.NativeValue);
                    EddGridOrientation converted;

                    switch (nativeValue)
                    {
                        case enumSDKDDOrientation.enumSDKDDOrientation_Horizontal:
                            converted = EddGridOrientation.Horizontal;
                            break;

                        case enumSDKDDOrientation.enumSDKDDOrientation_Vertical:
                            converted = EddGridOrientation.Vertical;
                            break;

                        default:
                            throw new InvalidOperationException(
                                string.Format("Unknown native value is received: {0}.",
                                nativeValue));
                    }

                    if ((EddGridOrientation)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse orientaion attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD entity status parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddEntityStatus(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // The raw value is read as an SDK status and collapsed into the smaller
                    // EddEntityStatus set.
                    enumSDKObserverStatusType nativeValue = (enumSDKObserverStatusType)Convert.ToInt32(arguments.NativeValue);
                    EddEntityStatus converted;

                    // Several SDK statuses share one EDD status, so an SDK change between them,
                    // such as Valid to DeviceValid, leaves Value unchanged.
                    switch (nativeValue)
                    {
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Obsolete:
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_DeviceObsolete:
                            converted = EddEntityStatus.Obsolete;
                            break;

                        case enumSDKObserverStatusType.enumSDKObserverStatusType_DescriptionIncomplete:
                            converted = EddEntityStatus.DescriptionIncomplete;
                            break;

                        // DeviceUnknown is treated as Valid.
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Valid:
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_DeviceValid:
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_DeviceUnknown:
                            converted = EddEntityStatus.Valid;
                            break;

                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Error:
                            converted = EddEntityStatus.Error;
                            break;

                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Available:
                            converted = EddEntityStatus.Available;
                            break;

                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Available_Incomplete:
                            converted = EddEntityStatus.AvailableIncomplete;
                            break;

                        // None and both Unavailable variants all become Unavailable.
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_None:
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Unavailable:
                        case enumSDKObserverStatusType.enumSDKObserverStatusType_Unavailable_Incomplete:
                            converted = EddEntityStatus.Unavailable;
                            break;

                        default:
                            throw new InvalidOperationException(
                                string.Format("Unknown native value is received: {0}.",
                                nativeValue));
                    }

                    if ((EddEntityStatus)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse entity status attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD axis scaling type parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddAxisScalingType(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Only linear and logarithmic scaling are mapped; any other value throws and
                    // is reported.
                    enumSDKDDScaling nativeValue = (enumSDKDDScaling)Convert.ToInt32(arguments.NativeValue);
                    EddAxisScalingType converted;

                    switch (nativeValue)
                    {
                        case enumSDKDDScaling.e_LINEAR:
                            converted = EddAxisScalingType.Linear;
                            break;

                        case enumSDKDDScaling.e_LOG:
                            converted = EddAxisScalingType.Log;
                            break;

                        default:
                            throw new InvalidOperationException(
                                string.Format("Unknown native value is received: {0}.",
                                nativeValue));
                    }

                    if ((EddAxisScalingType)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse axis scaling attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD line type parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddLineType(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // The raw value must be an ISDKDDLineType object; an object of another type
                    // throws InvalidCastException, which the catch reports.
                    ISDKDDLineType nativeValue = (ISDKDDLineType)arguments.NativeValue;
                    EddLineKind kind;

                    // Each SDK line type maps one-to-one onto an EddLineKind.
                    switch (nativeValue.LineType)
                    {
                        case enumSDKDDLineType.enumSDKDDLineType_NO_DATA:
                            kind = EddLineKind.None;
                            break;

                        case enumSDKDDLineType.enumSDKDDLineType_HALF_LINE:
                            kind = EddLineKind.HalfLine;
                            break;

                        case enumSDKDDLineType.enumSDKDDLineType_SECTION_BEGIN:
                            kind = EddLineKind.SectionBegin;
                            break;

                        case enumSDKDDLineType.enumSDKDDLineType_PERIODIC:
                            kind = EddLineKind.Periodic;
                            break;

                        case enumSDKDDLineType.enumSDKDDLineType_GOOD:
                            kind = EddLineKind.Good;
                            break;

                        case enumSDKDDLineType.enumSDKDDLineType_BAD:
                            kind = EddLineKind.Bad;
                            break;

                        // InvalidEnumArgumentException reports the unknown numeric line type; the
                        // catch below passes it to DbC.Fail.
                        default:
                            throw new InvalidEnumArgumentException(
                                "((ISDKDDLineType)arguments.NativeValue).LineType",
                                (int)nativeValue.LineType,
                                typeof(enumSDKDDLineType));
                    }

                    // The kind and the SDK's DataLineTypeQualifier together make the new value.
                    EddLineType lineType = new EddLineType(kind, nativeValue.DataLineTypeQualifier);

                    // Value must already hold an EddLineType, because a null there throws on
                    // Equals and is reported. A new object is stored only when Equals says the two
                    // differ.
                    if (!((EddLineType)arguments.Value).Equals(lineType))
                    {
                        arguments.Value = lineType;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse a line type attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD entity reference parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddEntityRef(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // The raw value must be an ISDKDDObjectReference; any other object throws and
                    // is reported.
                    ISDKDDObjectReference nativeValue = (ISDKDDObjectReference)arguments.NativeValue;

                    // A Type of -1 is the case in which this parser clears the reference; any
                    // other type must be known to the converter below or the parse fails.
                    if ((int)nativeValue.Type != -1)
                    {
                        var entityType = ConvertSDKDDObjectTypeToEntityType(nativeValue.Type);
                        var entityRef = new EddEntityRef(nativeValue.Name, entityType);

                        // Here, unlike the other parsers, Value may be null, for example after a
                        // -1 update; any null cached value is replaced.
                        if (arguments.Value == null || !((EddEntityRef)arguments.Value).Equals(entityRef))
                        {
                            arguments.Value = entityRef;
                        }
                    }
                    else
                    {
                        // Value is set to null only when it is not already null, so repeated -1
                        // updates leave Value untouched.
                        if (arguments.Value != null)
                        {
                            arguments.Value = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse an entity reference attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD members parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddMemberArray(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Members arrive as an Array that is cloned under its SyncRoot lock, the same
                    // way as the two-dimensional parsers.
                    DbC.Require(this, arguments.NativeValue is Array, "The native value isn't an Array.");

                    Array nativeValue = null;
                    lock (((Array)(arguments.NativeValue)).SyncRoot)
                    {
                        nativeValue = (((Array)arguments.NativeValue)).Clone() as Array;
                    }

                    // Here the array must have one dimension, with one member object per element.
                    DbC.Require(this, nativeValue.Rank == 1, "The native value isn't a one-dimensional Array.");

                    ArrayList convertedList = new ArrayList();
                    // Elements that are not ISDKDDMember are skipped silently, so the result can
                    // be shorter than the raw array.
                    foreach (object item in nativeValue)
                    {
                        // One member with a type the converter does not know throws out of the
                        // loop and aborts the whole list.
                        ISDKDDMember sdkMember = item as ISDKDDMember;
                        if (sdkMember != null)
                        {
                            var entityType = ConvertSDKDDObjectTypeToEntityType(sdkMember.Type);
                            var member = new EddMember(sdkMember.Name, entityType);
                            convertedList.Add(member);
                        }
                    }
                    // The typed array keeps the order of the raw elements that were accepted.
                    IEddMember[] converted = (IEddMember[])convertedList.ToArray(typeof(IEddMember));

                    // Same replace rule as the other array parsers: Value must hold an array, and
                    // a length change or the first CompareTo mismatch replaces it.
                    IEddMember[] cached = (IEddMember[])arguments.Value;
                    if (cached.Length != converted.Length)
                    {
                        arguments.Value = converted;
                    }
                    else
                    {
                        for (int itemIndex64 = 0; itemIndex64 < cached.Length; ++itemIndex64)
                        {
                            if (cached[itemIndex64].CompareTo(converted[itemIndex64]) != 0)
                            {
                                arguments.Value = converted;
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse a members attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Native value to EDD size type parser.
        /// </summary>
        /// <param name="arguments">
        /// Parse native value method arguments.
        /// </param>
        private void ParseNativeValueToEddSizeType(ParseNativeValueMethodArgs arguments)
        {
            if (arguments.NativeValue != null)
            {
                try
                {
                    // Seven named SDK sizes are mapped; any other integer throws and is reported.
                    enumSDKDDNamedSize nativeValue = (enumSDKDDNamedSize)Convert.ToInt32(arguments.NativeValue);
                    EddSizeType converted;

                    // The SDK names are mapped onto EDD names case by case; for example XXLarge
                    // becomes ExtraExtraLarge and XSmall becomes ExtraSmall.
                    switch (nativeValue)
                    {
                        case enumSDKDDNamedSize.enumSDKDDNamedSize_Large:
                            converted = EddSizeType.Large;
                            break;

                        case enumSDKDDNamedSize.enumSDKDDNamedSize_XLarge:
                            converted = EddSizeType.ExtraLarge;
                            break;

                        case enumSDKDDNamedSize.enumSDKDDNamedSize_Medium:
                            converted = EddSizeType.Medium;
                            break;

                        case enumSDKDDNamedSize.enumSDKDDNamedSize_XXLarge:
                            converted = EddSizeType.ExtraExtraLarge;
                            break;

                        case enumSDKDDNamedSize.enumSDKDDNamedSize_Small:
                            converted = EddSizeType.Small;
                            break;

                        case enumSDKDDNamedSize.enumSDKDDNamedSize_XSmall:
                            converted = EddSizeType.ExtraSmall;
                            break;

                        case enumSDKDDNamedSize.enumSDKDDNamedSize_Standard:
                            converted = EddSizeType.Standard;
                            break;

                        default:
                            throw new InvalidOperationException(
                                string.Format("Unknown native value is received: {0}.",
                                nativeValue));
                    }

                    if ((EddSizeType)arguments.Value != converted)
                    {
                        arguments.Value = converted;
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, "Failed to parse size attribute value.", ex);
                }
            }
        }

        /// <summary>
        /// Converts the native SDK object type to an EDD entity type.
        /// </summary>
        /// <param name="sdkObjectType">
        /// The native SDK object type.
        /// </param>
        /// <returns>
        /// The EDD entity type.
        /// </returns>
        private EddEntityType ConvertSDKDDObjectTypeToEntityType(enumSDKDDObjectType sdkObjectType)
        {
            EddEntityType entityType;

            // Eleven SDK object types have an EDD entity type here. Both callers run this inside
            // their try blocks, so an unknown type ends in DbC.Fail there.
            switch (sdkObjectType)
            {
                case enumSDKDDObjectType.enumSDKDDObjectType_BLOCK:
                    entityType = EddEntityType.EddTypeBlock;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_DRAG_UPDATE_LIST:
                    entityType = EddEntityType.EddTypeUpdateItemArray;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_EDIT_DISPLAY:
                    entityType = EddEntityType.EddTypeEditDisplay;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_MENU:
                    entityType = EddEntityType.EddTypeMenu;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_METHOD:
                    entityType = EddEntityType.EddTypeMethod;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_PARAM:
                    entityType = EddEntityType.EddTypeParameter;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_PARAM_LIST:
                    entityType = EddEntityType.EddTypeParameterList;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_RESP_CODES:
                    entityType = EddEntityType.EddTypeResponseCodes;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_UPDATE_ITEM:
                    entityType = EddEntityType.EddTypeUpdateItem;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_UPDATE_TABLE:
                    entityType = EddEntityType.EddTypeUpdateTable;
                    break;

                case enumSDKDDObjectType.enumSDKDDObjectType_VARIABLE:
                    entityType = EddEntityType.EddTypeVar;
                    break;

                // The exception carries the parameter name and the unknown numeric value, and the
                // calling parser's catch reports it through DbC.Fail.
                default:
                    throw new InvalidEnumArgumentException("sdkObjectType", (int)sdkObjectType, typeof(enumSDKDDObjectType));
            }

            return entityType;
        }

        #endregion
    }
}
