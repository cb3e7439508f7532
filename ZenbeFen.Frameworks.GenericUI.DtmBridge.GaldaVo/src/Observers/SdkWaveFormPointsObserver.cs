#region * Using ****************************************************************************
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using SDKTYPELIBLib;
#endregion using

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
    /// <summary>The class <c>SdkWaveFormPointsObserver</c> implements the SDK observer handling of waveform points type parameters.</summary>
    public abstract class SdkWaveFormPointsObserver : SdkObserver
    {
        #region * Members ************************************************************************
        private IDtmBridge _DtmBridge;
        private YTData _YTData;
        #endregion Members

        #region Constructor ***********************************************************************
        public SdkWaveFormPointsObserver(ObserverManagerBase manager, enumSDKStdAttributeObserver attribute, ISDKObserver sdkObserver,
            IEddWaveFormPoint[] initialValue, ISynchronizeInvoke synchronizeInvokeProvider, IDtmBridge dtmBridge)
            : base(manager, attribute, sdkObserver, initialValue, synchronizeInvokeProvider)
        {
            _DtmBridge = dtmBridge;
            _YTData = null;
            
            // Every incoming native value goes through ParseNativeValueToWaveFormPoints.
            AssingParseNativeValueMethod(ParseNativeValueToWaveFormPoints);
        }
        #endregion Constructor

        #region Dispose ***************************************************************************
        /// <summary>Released managed resources if the disposing parameter is true.</summary>
        /// <param name="disposing">The value <c>true</c> specifies, whether the managed resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            // The helper is released first so that it cannot raise PointsChanged while the current
            // points are being released.
            if (disposing)
            {
                ReleaseLocalYTData();
                IEddWaveFormPoint[] points = (IEddWaveFormPoint[]) Value;
                
                foreach (IEddWaveFormPoint point in points)
                {
                    if (point is EddWaveFormPoint)
                        ((EddWaveFormPoint) point).Release();
                }
            }
            
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Parse NativeValue >> Value *********************************************************
        /// <summary>Parses the native SDK waveform data into the waveform points value.</summary>
        /// <param name="arguments">The parse arguments holding the native value and the current value.</param>
        private void ParseNativeValueToWaveFormPoints(ParseNativeValueMethodArgs arguments)
        {
            // Any other native value is ignored silently. The exception further down is reached
            // only for an ISDKDDWaveFormData of none of the four known kinds.
            if (arguments.NativeValue is ISDKDDWaveFormData || arguments.NativeValue is YTData)
            {
                ArrayList points = null;
                try
                {
                    // The previous YTData helper is released before anything else, so a new parse
                    // of SDK data never leaves an earlier helper subscribed. A YTData native value
                    // keeps the helper, because the points are regenerated from it.
                    if (!(arguments.NativeValue is YTData))
                        ReleaseLocalYTData();
                    points = new ArrayList();
                    
                    // A YTData native value is what OnLocalYTDataChanged passes to
                    // SetValueInternal, so this branch regenerates points from the existing helper
                    // instead of reading SDK data.
                    if (arguments.NativeValue is YTData)
                    {
                        if (_YTData != null)
                        {
                            points.AddRange(_YTData.GetPoints());
                        }
                    }
                    else if (arguments.NativeValue is ISDKDDWaveFormXYData)
                    {
                        ISDKDDWaveFormXYData native = (ISDKDDWaveFormXYData) arguments.NativeValue;
                        // The point count is the smallest of the two value lists and
                        // NumberOfPoints, so a shorter list never causes an out-of-range read. For
                        // example 10 x values, 8 y values and NumberOfPoints 12 give 8 points.
                        int count = Math.Min(native.XValues.Count, native.YValues.Count);
                        count = Math.Min(count, native.NumberOfPoints);
                        
                        for (int index = 0; index < count; index++)
                        {
                            object x = ParseCoordinate(native.XValues.GetItem(index));
                            object y = ParseCoordinate(native.YValues.GetItem(index));
                            
                            // A pair is skipped when either coordinate cannot be resolved, so the
                            // result may hold fewer points than count and the indexes no longer
                            // match the SDK lists.
                            if (x != null && y != null)
                            {
                                EddWaveFormPoint point = new EddWaveFormPoint();
                                
                                if (x is CoordinateVariable)
                                    point.VariableX = (IEddVariable) x;
                                else
                                    point.X = Convert.ToDouble(x);
                                
                                if (y is CoordinateVariable)
                                    point.VariableY = (IEddVariable) y;
                                else
                                    point.Y = Convert.ToDouble(y);
                                
                                points.Add(point);
                            }
                        }
                    }
                    else if (arguments.NativeValue is ISDKDDWaveFormYTData)
                    {
                        ISDKDDWaveFormYTData native = (ISDKDDWaveFormYTData) arguments.NativeValue;
                        object xInitial = ParseCoordinate(native.XInitial);
                        object xStep = ParseCoordinate(native.XIncrement);
                        // For example NumberOfPoints 5 with 3 y values gives 3 points.
                        int count = Math.Min(native.NumberOfPoints, native.YValues.Count);
                        
                        // A missing start or step, for example a reference that is not a usable
                        // variable, or zero points, produces an empty point list and no helper.
                        if (xInitial != null && xStep != null && count > 0)
                        {
                            // Because the x coordinate can be defined as a variable and can change of time, the
                            // waveform points are generated with a helper class and the YTData event handler can
                            // then periodically regenerate the waveform points.

                            EddWaveFormPoint xValues = new EddWaveFormPoint();
                            
                            if (xInitial is CoordinateVariable)
                                xValues.VariableX = (IEddVariable) xInitial;
                            else
                                xValues.X = Convert.ToDouble(xInitial);
                            
                            if (xStep is CoordinateVariable)
                                xValues.VariableY = (IEddVariable) xStep;
                            else
                                xValues.Y = Convert.ToDouble(xStep);
                            
                            for (int index = 0; index < count; index++)
                            {
                                object y = ParseCoordinate(native.YValues.GetItem(index));
                                
                                if (y != null)
                                {
                                    EddWaveFormPoint yValue = new EddWaveFormPoint();
                                    
                                    if (y is CoordinateVariable)
                                        yValue.VariableY = (IEddVariable) y;
                                    else
                                        yValue.Y = Convert.ToDouble(y);
                                    
                                    points.Add(yValue);
                                }
                            }
                            
                            // The helper keeps the parsed y values and the x start and step so the
                            // points can be rebuilt when an x variable changes. The list is then
                            // refilled with the generated points, which carry real x coordinates,
                            // in place of the y-only templates now owned by the helper.
                            _YTData = new YTData(xValues, (EddWaveFormPoint[]) points.ToArray(typeof(EddWaveFormPoint)));
                            _YTData.PointsChanged += new EventHandler(OnLocalYTDataChanged);
                            // The templates must not stay in the list, because the unused-points
                            // release and the catch block would release points the helper still
                            // owns.
                            points.Clear();
                            points.AddRange(_YTData.GetPoints());
                        }
                    }
                    else if (arguments.NativeValue is ISDKDDWaveFormHorizontalData)
                    {
                        ISDKDDWaveFormHorizontalData native = (ISDKDDWaveFormHorizontalData) arguments.NativeValue;
                        int count = Math.Min(native.NumberOfPoints, native.YValues.Count);
                        
                        for (int index = 0; index < count; index++)
                        {
                            object y = ParseCoordinate(native.YValues.GetItem(index));
                            
                            if (y != null)
                            {
                                EddWaveFormPoint point = new EddWaveFormPoint();
                                
                                if (y is CoordinateVariable)
                                    point.VariableY = (IEddVariable) y;
                                else
                                    point.Y = Convert.ToDouble(y);
                                
                                points.Add(point);
                            }
                        }
                    }
                    else if (arguments.NativeValue is ISDKDDWaveFormVerticalData)
                    {
                        ISDKDDWaveFormVerticalData native = (ISDKDDWaveFormVerticalData) arguments.NativeValue;
                        int count = Math.Min(native.XValues.Count, native.NumberOfPoints);
                        
                        for (int index = 0; index < count; index++)
                        {
                            object x = ParseCoordinate(native.XValues.GetItem(index));
                            
                            if (x != null)
                            {
                                EddWaveFormPoint point = new EddWaveFormPoint();
                                
                                if (x is CoordinateVariable)
                                    point.VariableX = (IEddVariable) x;
                                else
                                    point.X = Convert.ToDouble(x);
                                
                                points.Add(point);
                            }
                        }
                    }
                    else
                    {
                        throw new GuiArgumentException("The NativeValue cannot be casted to any type of: ISDKDDWaveFormXYData, ISDKDDWaveFormYTData, ISDKDDWaveFormHorizontalData, ISDKDDWaveFormVerticalData");
                    }
                    
                    IEddWaveFormPoint[] newValues = (IEddWaveFormPoint[]) points.ToArray(typeof(IEddWaveFormPoint));
                    IEddWaveFormPoint[] oldValues = (IEddWaveFormPoint[]) arguments.Value;
                    
                    // A different length always counts as a change. Otherwise the points are
                    // compared pairwise, and the first point that differs replaces the whole
                    // array, so an identical result leaves Value and its points untouched.
                    if (oldValues.Length != newValues.Length)
                    {
                        arguments.Value = newValues;
                    }
                    else
                    {
                        for (int index = 0; index < oldValues.Length; index++)
                        {
                            // This cast assumes every point in Value implements IComparable; a
                            // point that does not throws InvalidCastException, which the catch
                            // below reports through DbC.Fail.
                            if (((IComparable) oldValues[index]).CompareTo(newValues[index]) != 0)
                            {
                                arguments.Value = newValues;
                                break;
                            }
                        }
                    }
                    
                    // Exactly one of the two arrays is released: the old points when the value was
                    // replaced, otherwise the freshly built ones, which are then redundant.
                    // Releasing the other set would free points still held by Value.
                    IEddWaveFormPoint[] unusedPoints = arguments.ValueChanged ? oldValues : newValues;
                    
                    foreach (IEddWaveFormPoint oldYValue in unusedPoints)
                    {
                        if (oldYValue is EddWaveFormPoint)
                            ((EddWaveFormPoint) oldYValue).Release();
                    }
                }
                catch (Exception exception)
                {
                    // Every point collected so far is released on failure, and the failure is
                    // reported through DbC.Fail instead of being thrown, so Value keeps its
                    // earlier points.
                    if (points != null)
                    {
                        foreach (EddWaveFormPoint point in points)
                        {
                            point.Release();
                        }
                    }
                    
                    DbC.Fail(this, "Failed to parse waveform points.", exception);
                }
            }
        }
        #endregion Parse

        #region Private functions *****************************************************************
        private object ParseCoordinate(object coordinate)
        { 
            if (coordinate is ISDKDDObjectReference)
            {
                ISDKDDObjectReference reference = (ISDKDDObjectReference) coordinate;
                
                if (reference.Type == enumSDKDDObjectType.enumSDKDDObjectType_VARIABLE && !GuiHelper.IsNullOrEmptyString(reference.Name) && _DtmBridge != null && !((IDisposedProperty) _DtmBridge).IsDisposed)
                {
                    CoordinateVariable variable = new CoordinateVariable(reference.Name);
                    // The handler is attached before Initialize, so a value change raised during
                    // initialization is not missed.
                    variable.VariableValueChanged += new EventHandler(OnPointCoordinateChanged);
                    variable.Initialize(_DtmBridge);
                    return variable;
                }
                
                return null;
            }
            
            return coordinate;
        }
        
        /// <summary>
        /// Notifications from a variable that is already disposed, or that arrive while the
        /// observer is disabled, are ignored.
        /// </summary>
        private void OnPointCoordinateChanged(object sender, EventArgs e)
        {
            CoordinateVariable variable = sender as CoordinateVariable;

            if (variable != null && !variable.IsDisposed && Enabled)
            {
                PerformValueChanged();
            }
        }
        
        /// <summary>
        /// Passes the helper itself as the new native value. The parse method then takes the YTData
        /// branch and rebuilds the points from it.
        /// </summary>
        private void OnLocalYTDataChanged(object sender, EventArgs e)
        {
            if (CanHandleEvents && _YTData != null)
            {
                SetValueInternal(_YTData);
            }
        }
        
        /// <summary>
        /// The handler is removed before Release, so a change raised during the release cannot
        /// start a new parse through a helper that is being torn down.
        /// </summary>
        private void ReleaseLocalYTData()
        {
            if (_YTData != null)
            {
                _YTData.PointsChanged -= new EventHandler(OnLocalYTDataChanged);
                _YTData.Release();
                _YTData = null;
            }
        }
        #endregion Private functions

        #region CoordinateVariable class **********************************************************
        /// <summary>
        /// A minimal variable entity built from a reference name only, used as a waveform
        /// coordinate. It forwards every property to its own property object.
        /// </summary>
        private class CoordinateVariable : EddEntity, IEddVariable, IEditableObject, IEddEntity,
            IEddLabelProperty, IEddHelpProperty, IEddHelpLinkProperty, IEddValidityProperty, IEddHandlingProperty,
            IEddEntityStatusProperty, IEddStatusHelpProperty, IEddParameterImageProperty, IEddVariableValueProperty,
            IEddRangesProperty, IEddEnumItemsProperty, IEddUnitProperty, IEddDisplayFormatProperty, IEddEditFormatProperty,
            IEddStyleProperty, IEddMenuQualifiersProperty, IEddNavigableEntity
        { 
            private readonly IEddLabelProperty       _LabelProperty;
            private readonly IEddHelpProperty        _HelpProperty;
            private readonly IEddHelpLinkProperty    _HelpLinkProperty;
            private readonly IEddValidityProperty    _ValidityProperty;
            private readonly IEddHandlingProperty    _HandlingProperty;
            private readonly IEddEntityStatusProperty    _EntityStatusProperty;
            private readonly IEddStatusHelpProperty      _StatusHelpProperty;
            private readonly IEddParameterImageProperty  _ParameterImageProperty;
            private readonly IEddVariableValueProperty   _VariableValueProperty;
            private readonly IEddRangesProperty      _RangesProperty;
            private readonly IEddEnumItemsProperty   _EnumItemsProperty;
            private readonly IEddUnitProperty        _UnitProperty;
            private readonly IEddDisplayFormatProperty   _DisplayFormatProperty;
            private readonly IEddEditFormatProperty  _EditFormatProperty;
            private readonly IEddStyleProperty       _StyleProperty;

            #region Constructor ***********************************************************************
            public CoordinateVariable(string entityName)
                : base(entityName, EddEntityType.EddVariable)
            {
                _LabelProperty = new EddLabelProperty(this);
                _HelpProperty = new EddHelpProperty(this);
                _HelpLinkProperty = new EddHelpLinkProperty(this);
                _ValidityProperty = new EddValidityProperty(this);
                _HandlingProperty = new EddHandlingProperty(this);
                _EntityStatusProperty = new EddEntityStatusProperty(this);
                _StatusHelpProperty = new EddStatusHelpProperty(this);
                _ParameterImageProperty = new EddParameterImageProperty(this);
                _VariableValueProperty = new EddVariableValueProperty(this);
                _RangesProperty = new EddRangesProperty(this);
                _EnumItemsProperty = new EddEnumItemsProperty(this);
                _UnitProperty = new EddUnitProperty(this);
                _DisplayFormatProperty = new EddDisplayFormatProperty(this);
                _EditFormatProperty = new EddEditFormatProperty(this);
                _StyleProperty = new EddStyleProperty(this);
            }
            #endregion Constructor

            #region Dispose ***************************************************************************
            /// <summary>Released managed resources if the disposing parameter is true.</summary>
            /// <param name="disposing">The value <c>true</c> specifies, whether the managed resources should be released.</param>
            protected override void Dispose(bool disposing)
            {
                // Every property object that implements IDisposable is disposed before the base
                // entity is disposed.
                if (disposing)
                {
                    if (LabelProperty is IDisposable)
                        ((IDisposable) LabelProperty).Dispose();

                    if (HelpProperty is IDisposable)
                        ((IDisposable) HelpProperty).Dispose();

                    if (HelpLinkProperty is IDisposable)
                        ((IDisposable) HelpLinkProperty).Dispose();

                    if (ValidityProperty is IDisposable)
                        ((IDisposable) ValidityProperty).Dispose();

                    if (HandlingProperty is IDisposable)
                        ((IDisposable) HandlingProperty).Dispose();

                    if (EntityStatusProperty is IDisposable)
                        ((IDisposable) EntityStatusProperty).Dispose();

                    if (VariableValueProperty is IDisposable)
                        ((IDisposable) VariableValueProperty).Dispose();

                    if (RangesProperty is IDisposable)
                        ((IDisposable) RangesProperty).Dispose();

                    if (EnumItemsProperty is IDisposable)
                        ((IDisposable) EnumItemsProperty).Dispose();

                    if (UnitProperty is IDisposable)
                        ((IDisposable) UnitProperty).Dispose();

                    if (DisplayFormatProperty is IDisposable)
                        ((IDisposable) DisplayFormatProperty).Dispose();

                    if (EditFormatProperty is IDisposable)
                        ((IDisposable) EditFormatProperty).Dispose();

                    if (StyleProperty is IDisposable)
                        ((IDisposable) StyleProperty).Dispose();

                    if (StatusHelpProperty is IDisposable)
                        ((IDisposable) StatusHelpProperty).Dispose();

                    if (ParameterImageProperty is IDisposable)
                        ((IDisposable) ParameterImageProperty).Dispose();
                }

                base.Dispose(disposing);
            }
            #endregion Dispose

            #region Initialize ************************************************************************
            /// <summary>
            /// The type-code handler is run once immediately so that the format, range and
            /// enumeration observers match the type already known. Later type changes are handled
            /// by the event.
            /// </summary>
            protected override void OnInitialize()
            {
                InitializeObservableProperty(HandlingProperty);
                InitializeObservableProperty(VariableValueProperty);
                VariableValueTypeCodeChanged += OnVariableValueTypeCodeChanged;
                OnVariableValueTypeCodeChanged(this, EventArgs.Empty);
            }

            /// <summary>
            /// Format, range and enumeration properties are deinitialized unconditionally, because
            /// a type change may have initialized any of them.
            /// </summary>
            protected override void OnDeinitialize()
            {
                DeinitializeObservableProperty(HandlingProperty);
                DeinitializeObservableProperty(VariableValueProperty);
                VariableValueTypeCodeChanged -= OnVariableValueTypeCodeChanged;
                DeinitializeObservableProperty(DisplayFormatProperty);
                DeinitializeObservableProperty(EditFormatProperty);
                DeinitializeObservableProperty(RangesProperty);
                DeinitializeObservableProperty(EnumItemsProperty);
            }
            #endregion Initialize

            #region Utilities *************************************************************************
            /// <summary>
            /// The clone is initialized with the same bridge and is a separate instance from this
            /// one.
            /// </summary>
            internal CoordinateVariable Clone()
            {
                CoordinateVariable variable = new CoordinateVariable(EntityName);
                variable.Initialize(DtmBridge);
                return variable;
            }
            #endregion Utilities

            #region Handle IEddVariableValueProperty events *******************************************
            /// <summary>
            /// Only the properties that apply to the variable type are initialized; the others have
            /// their observers cleared. String and blob style types get none, numeric types get
            /// formats and ranges, date types get ranges only, and enumerated style types get
            /// enumeration items. An unknown type is logged and treated like a string.
            /// </summary>
            protected virtual void OnVariableValueTypeCodeChanged(object sender, EventArgs e)
            {
                switch (VariableValue.VariableTypeCode)
                {
                    case EddVariableTypeCode.EddBlobType:
                    case EddVariableTypeCode.EddByteType:
                    case EddVariableTypeCode.EddBitEnumeratedType:
                    case EddVariableTypeCode.EddIndexedStringType:
                    case EddVariableTypeCode.EddOpaqueType:
                    case EddVariableTypeCode.EddStringType:
                    case EddVariableTypeCode.EddTimeType:
                    case EddVariableTypeCode.EddTimeValueType:
                        DisplayFormatObserver = null;
                        EditFormatObserver = null;
                        EnumItemsObserver = null;
                        RangesObserver = null;
                        break;
                    
                    case EddVariableTypeCode.EddDoubleType:
                    case EddVariableTypeCode.EddFloatType:
                    case EddVariableTypeCode.EddIntegerType:
                    case EddVariableTypeCode.EddUnsignedType:
                    case EddVariableTypeCode.EddVisibleStringType:
                    case EddVariableTypeCode.EddEncodedStringType:
                        EnumItemsObserver = null;
                        InitializeObservableProperty(DisplayFormatProperty);
                        InitializeObservableProperty(EditFormatProperty);
                        InitializeObservableProperty(RangesProperty);
                        break;
                    
                    case EddVariableTypeCode.EddDateType:
                    case EddVariableTypeCode.EddDateAndTimeType:
                        DisplayFormatObserver = null;
                        EditFormatObserver = null;
                        EnumItemsObserver = null;
                        InitializeObservableProperty(RangesProperty);
                        break;
                    
                    case EddVariableTypeCode.EddDurationType:
                    case EddVariableTypeCode.EddEnumeratedType:
                    case EddVariableTypeCode.EddBooleanType:
                        DisplayFormatObserver = null;
                        EditFormatObserver = null;
                        RangesObserver = null;
                        InitializeObservableProperty(EnumItemsProperty);
                        break;
                    
                    default:
                        Log.Critical(this, $"The VariableValue.VariableTypeCode is unknown: {VariableValue}.");
                        DisplayFormatObserver = null;
                        EditFormatObserver = null;
                        EnumItemsObserver = null;
                        RangesObserver = null;
                        break;
                }
            }
            #endregion Handle IEddVariableValueProperty events

            #region IEditableObject
            public void BeginEdit()
            {
                LogDevelop.NotImplementedPass(this, "The IEditableObject.BeginEdit method not implemented.");
            }

            public void EndEdit()
            {
                LogDevelop.NotImplementedPass(this, "The IEditableObject.EndEdit method not implemented.");
            }

            public void CancelEdit()
            {
                LogDevelop.NotImplementedPass(this, "The IEditableObject.CancelEdit method not implemented.");
            }
            #endregion IEditableObject

            #region IEddNavigableEntity
            public void Enter()
            {
                LogDevelop.NotImplementedPass(this, "The IEddNavigableEntity.Enter method not implemented.");
            }

            public void Leave()
            {
                LogDevelop.NotImplementedPass(this, "The IEddNavigableEntity.Leave method not implemented.");
            }
            #endregion IEddNavigableEntity

            #region IEddLabelProperty
            public string Label
            {
                get { return LabelProperty.Label; }
                set { LabelProperty.Label = value; }
            }

            /// <summary>Occurs, when the value of the Label property has changed.</summary>
            public event EventHandler LabelChanged
            {
                add { LabelProperty.LabelChanged += value; }
                remove { LabelProperty.LabelChanged -= value; }
            }

            public bool EnsureLabelEndsWithColon
            {
                get { return LabelProperty.EnsureLabelEndsWithColon; }
                set { LabelProperty.EnsureLabelEndsWithColon = value; }
            }

            /// <summary>Gets or sets the label observer associated with the EDD entity.</summary>
            /// <remarks>Only one label observer can be associated with an EDD entity.
            /// The observer is automatically notified when the Label property is changes and
            /// the label observer can be automatically updated whenever the user changes the value.</remarks>
            public IEddLabelObserver LabelObserver
            {
                get { return LabelProperty.LabelObserver; }
                set { LabelProperty.LabelObserver = value; }
            }

            protected IEddLabelProperty LabelProperty
            {
                get { return _LabelProperty; }
            }
            #endregion IEddLabelProperty

            #region IEddHelpProperty

            /// <summary>Gets or sets the help string associated with the EDD entity.</summary>
            public string Help
            {
                get { return HelpProperty.Help; }
                set { HelpProperty.Help = value; }
            }

            /// <summary>Occurs, when the value of the Help property has changed.</summary>
            public event EventHandler HelpChanged
            {
                add { HelpProperty.HelpChanged += value; }
                remove { HelpProperty.HelpChanged -= value; }
            }

            /// <summary>Gets or sets the help observer associated with the EDD entity.</summary>
            /// <remarks>Only one Help observer can be associated with an EDD entity.
            /// The observer is automatically notified when the Help property is changes and
            /// the Help observer can be automatically updated whenever the user changes the value.</remarks>
            public IEddHelpObserver HelpObserver
            {
                get { return HelpProperty.HelpObserver; }
                set { HelpProperty.HelpObserver = value; }
            }

            protected IEddHelpProperty HelpProperty
            {
                get { return _HelpProperty; }
            }
            #endregion IEddHelpProperty

            #region IEddHelpLinkProperty

            /// <summary>Gets or sets the help link string associated with the EDD entity.</summary>
            public string HelpLink
            {
                get { return HelpLinkProperty.HelpLink; }
                set { HelpLinkProperty.HelpLink = value; }
            }

            /// <summary>Occurs, when the value of the HelpLink property has changed.</summary>
            public event EventHandler HelpLinkChanged
            {
                add { HelpLinkProperty.HelpLinkChanged += value; }
                remove { HelpLinkProperty.HelpLinkChanged -= value; }
            }

            /// <summary>Gets or sets the Help Link observer associated with the EDD entity.</summary>
            /// <remarks>Only one Help observer can be associated with an EDD entity.
            /// The observer is automatically notified when the HelpLink property is changes and
            /// possible dialog controls are automatically updated whenever the user changes the value.</remarks>
            public IEddHelpLinkObserver HelpLinkObserver
            {
                get { return HelpLinkProperty.HelpLinkObserver; }
                set { HelpLinkProperty.HelpLinkObserver = value; }
            }

            protected IEddHelpLinkProperty HelpLinkProperty
            {
                get { return _HelpLinkProperty; }
            }
            #endregion IEddHelpLinkProperty

            #region IEddValidityProperty
            public bool Validity
            {
                get { return ValidityProperty.Validity; }
                set { ValidityProperty.Validity = value; }
            }

            /// <summary>Occurs, when the value of the Validity property has changed.</summary>
            public event EventHandler ValidityChanged
            {
                add { ValidityProperty.ValidityChanged += value; }
                remove { ValidityProperty.ValidityChanged -= value; }
            }

            /// <summary>Gets or sets the data validity observer associated with the parameter.</summary>
            /// <remarks>Only one data validity observer can be associated with an EDD or EDD helper parameter.
            /// The observer is automatically notified when the Validity property is changed and
            /// all dynamic property controls are updated whenever the user changes an observer value.</remarks>
            public IEddValidityObserver ValidityObserver
            {
                get { return ValidityProperty.ValidityObserver; }
                set { ValidityProperty.ValidityObserver = value; }
            }

            protected IEddValidityProperty ValidityProperty
            {
                get { return _ValidityProperty; }
            }
            #endregion IEddValidityProperty

            #region IEddHandlingProperty
            public EddHandlingFlags Handling
            {
                get { return HandlingProperty.Handling; }
                set { HandlingProperty.Handling = value; }
            }

            /// <summary>Occurs, when the value of the Handling property has changed.</summary>
            public event EventHandler HandlingChanged
            {
                add { HandlingProperty.HandlingChanged += value; }
                remove { HandlingProperty.HandlingChanged -= value; }
            }

            /// <summary>Gets or sets the Data Handling observer associated with the EDD property.</summary>
            /// <remarks>The observer is automatically notified when the Handling property is changed.
            /// If controls have the same observer, they are automatically updated whenever the user
            /// changes the observer value.</remarks>
            public IEddHandlingObserver HandlingObserver
            {
                get { return HandlingProperty.HandlingObserver; }
                set { HandlingProperty.HandlingObserver = value; }
            }

            protected IEddHandlingProperty HandlingProperty
            {
                get { return _HandlingProperty; }
            }
            
            #endregion Handling

            #region IEddEntityStatusProperty
            
            /// <summary>Gets or sets the status of the EDD entity. Multiple statuses can be combined together
            /// with a bitwise or operation.</summary>
            public EddEntityStatus EntityStatus
            {
                get { return EntityStatusProperty.EntityStatus; }
                set { EntityStatusProperty.EntityStatus = value; }
            }

            /// <summary>Occurs, when the EntityStatus property has changed.</summary>
            public event EventHandler EntityStatusChanged
            {
                add { EntityStatusProperty.EntityStatusChanged += value; }
                remove { EntityStatusProperty.EntityStatusChanged -= value; }
            }
            
            /// <summary>Gets or sets the entity status observer associated with the EDD entity.</summary>
            /// <remarks>The observer is automatically notified when the EntityStatus property is changed.</remarks>
            public IEddStatusObserver EntityStatusObserver
            {
                get { return EntityStatusProperty.EntityStatusObserver; }
                set { EntityStatusProperty.EntityStatusObserver = value; }
            }

            protected IEddEntityStatusProperty EntityStatusProperty
            {
                get { return _EntityStatusProperty; }
            }
            #endregion IEddEntityStatusProperty
            
            #region IEddStatusHelpProperty
            /// <summary>Gets or sets the status help associated with the EDD parameter.</summary>
            public string StatusHelp
            { 
                get { return StatusHelpProperty.StatusHelp; }
                set { StatusHelpProperty.StatusHelp = value; }
            }

            /// <summary>Occurs, when the value of the StatusHelp property has changed.</summary>
            public event EventHandler  StatusHelpChanged
            {
                add { StatusHelpProperty.StatusHelpChanged += value; }
                remove { StatusHelpProperty.StatusHelpChanged -= value; }
            }

            #region IEddStatusHelpProperty Members

            IEddStatusHelpObserver IEddStatusHelpProperty.StatusHelpObserver
            {
                get { return StatusHelpProperty.StatusHelpObserver; }
                set { StatusHelpProperty.StatusHelpObserver = value; }
            }

            #endregion

            protected IEddStatusHelpProperty StatusHelpProperty
            {
                get { return _StatusHelpProperty; }
            }
            #endregion IEddStatusObserver

            #region IEddParameterImageProperty

            protected IEddParameterImageProperty ParameterImageProperty
            {
                get { return _ParameterImageProperty; }
            }

            /// <summary>Gets or sets the parameter image associated with the EDD parameter.</summary>
            public Image ParameterImage
            {
                get { return ParameterImageProperty.ParameterImage; }
                set { ParameterImageProperty.ParameterImage = value; }
            }

            /// <summary>Occurs, when the value of the Image property has changed.</summary>
            public event EventHandler ParameterImageChanged
            {
                add { ParameterImageProperty.ParameterImageChanged += value; }
                remove { ParameterImageProperty.ParameterImageChanged -= value; }
            }

            #region IEddParameterImageProperty Members

            IEddParameterImageObserver IEddParameterImageProperty.ParameterImageObserver
            {
                get { return ParameterImageProperty.ParameterImageObserver; }
                set { ParameterImageProperty.ParameterImageObserver = value; }
            }

            #endregion
            
            #endregion IEddParameterImageProperty

            #region IEddVariableValueProperty

            public virtual IEddVariableValue VariableValue
            {
                get { return VariableValueProperty.VariableValue; }
                set { VariableValueProperty.VariableValue = value; }
            }

            /// <summary>Occurs, when the variable value has changed.</summary>
            /// <remarks>
            /// The variable value change event is occurred, when the value assigned to the property has changed,
            /// so that calling one of these functions does not generate the event:
            /// - PerformSet()
            /// - PerformExecute()
            /// - PerformValueChanged()
            /// </remarks>
            public event EventHandler VariableValueChanged
            {
                add { VariableValueProperty.VariableValueChanged += value; }
                remove { VariableValueProperty.VariableValueChanged -= value; }
            }

            public void PerformVariableValueChanged()
            {
                VariableValueProperty.PerformVariableValueChanged();
            }

            /// <summary>Gets or sets the Variable Value observer associated with the EDD entity.</summary>
            /// <remarks>The observer is automatically notified when the VariableValue property is changed.
            /// If controls have the same observer, they are automatically updated whenever the user
            /// changes the observer value.</remarks>
            public IEddVariableValueObserver VariableValueObserver
            {
                get { return VariableValueProperty.VariableValueObserver; }
                set { VariableValueProperty.VariableValueObserver = value; }
            }

            /// <summary>Occurs, when the VariableValue.VariableTypeCode property value has changed.</summary>
            /// <remarks>This may seem like a weird or an unnecessary property to have, because the VariableValue
            /// property class will suffice. However the VariableTypeCode will automatically be initialized when
            /// the VariableValue is initialized, which is not something we want. We wish to parse the value of a
            /// variable, but not query the variable type code before that. However if the corresponding variable
            /// type code is SLOT, then the different properties must not be sets, because they will not exist.</remarks>
            public event EventHandler VariableValueTypeCodeChanged
            {
                add { VariableValueProperty.VariableValueTypeCodeChanged += value; }
                remove { VariableValueProperty.VariableValueTypeCodeChanged -= value; }
            }

            protected IEddVariableValueProperty VariableValueProperty
            {
                get { return _VariableValueProperty; }
            }
            #endregion IEddVariableValueProperty

            #region IEddRangesProperty Members

            public IEddRangeInterval[] Ranges
            {
                get { return RangesProperty.Ranges; }
                set { RangesProperty.Ranges = value; }
            }

            public event EventHandler RangesChanged
            {
                add { RangesProperty.RangesChanged += value; }
                remove { RangesProperty.RangesChanged -= value; }
            }

            /// <summary>Gets or sets the Ranges observer associated with the EDD entity.</summary>
            /// <remarks>Only one validity observer can be associated with an EDD entity.
            /// The observer is automatically notified when the Ranges property is changes and
            /// validity controls automatically updated whenever the user changes the value.</remarks>
            public IEddRangesObserver RangesObserver
            {
                get { return RangesProperty.RangesObserver; }
                set { RangesProperty.RangesObserver = value; }
            }

            protected IEddRangesProperty RangesProperty
            {
                get { return _RangesProperty; }
            }
            #endregion IEddRangesProperty Members

            #region IEddEnumItemsProperty Members

            public IEddEnumItem[] EnumItems
            {
                get { return EnumItemsProperty.EnumItems; }
                set { EnumItemsProperty.EnumItems = value; }
            }

            public event EventHandler EnumItemsChanged
            {
                add { EnumItemsProperty.EnumItemsChanged += value; }
                remove { EnumItemsProperty.EnumItemsChanged -= value; }
            }

            /// <summary>Gets or sets the enumeration items observer associated with the EDD parameter.</summary>
            /// <remarks>Only one enumeration items observer can be associated with an EDD parameter.
            /// The observer is automatically notified when the EnumItems property is changes and
            /// enumeration controls automatically updated whenever the user changes the value.</remarks>
            public IEddEnumItemsObserver EnumItemsObserver
            {
                get { return EnumItemsProperty.EnumItemsObserver; }
                set { EnumItemsProperty.EnumItemsObserver = value; }
            }

            protected IEddEnumItemsProperty EnumItemsProperty
            {
                get { return _EnumItemsProperty; }
            }
            #endregion IEddEnumItemsProperty Members

            #region IEddUnitProperty Members

            public string Unit
            {
                get { return UnitProperty.Unit; }
                set { UnitProperty.Unit = value; }
            }

            public event EventHandler UnitChanged
            {
                add { UnitProperty.UnitChanged += value; }
                remove { UnitProperty.UnitChanged -= value; }
            }

            /// <summary>Gets or sets the unit observer associated with the EDD parameter.</summary>
            /// <remarks>Only one unit observer can be associated with an EDD parameter.
            /// The observer is automatically notified when the Unit property is changes and
            /// possible unit controls automatically updated whenever the user changes the value.</remarks>
            public IEddUnitObserver UnitObserver
            {
                get { return UnitProperty.UnitObserver; }
                set { UnitProperty.UnitObserver = value; }
            }

            protected IEddUnitProperty UnitProperty
            {
                get { return _UnitProperty; }
            }
            #endregion IEddUnitProperty Members

            #region IEddDisplayFormatProperty Members

            public string DisplayFormat
            {
                get { return DisplayFormatProperty.DisplayFormat; }
                set { DisplayFormatProperty.DisplayFormat = value; }
            }

            public event EventHandler DisplayFormatChanged
            {
                add { DisplayFormatProperty.DisplayFormatChanged += value; }
                remove { DisplayFormatProperty.DisplayFormatChanged -= value; }
            }

            public bool EnsureDisplayFormatStartsWithPercent
            {
                get { return DisplayFormatProperty.EnsureDisplayFormatStartsWithPercent; }
                set { DisplayFormatProperty.EnsureDisplayFormatStartsWithPercent = value; }
            }

            /// <summary>Gets or sets the Edit format observer associated with the EDD parameter.</summary>
            /// <remarks>Only one unit observer can be associated with an EDD parameter.
            /// The observer is automatically notified when the DisplayFormat property is changes and
            /// possible display format controls are automatically updated whenever the user changes the value.</remarks>
            public IEddDisplayFormatObserver DisplayFormatObserver
            {
                get { return DisplayFormatProperty.DisplayFormatObserver; }
                set { DisplayFormatProperty.DisplayFormatObserver = value; }
            }

            protected IEddDisplayFormatProperty DisplayFormatProperty
            {
                get { return _DisplayFormatProperty; }
            }
            #endregion IEddDisplayFormatProperty Members

            #region IEddEditFormatProperty Members

            public string EditFormat
            {
                get { return EditFormatProperty.EditFormat; }
                set { EditFormatProperty.EditFormat = value; }
            }

            public event EventHandler EditFormatChanged
            {
                add { EditFormatProperty.EditFormatChanged += value; }
                remove { EditFormatProperty.EditFormatChanged -= value; }
            }

            public bool EnsureEditFormatStartsWithPercent
            {
                get { return EditFormatProperty.EnsureEditFormatStartsWithPercent; }
                set { EditFormatProperty.EnsureEditFormatStartsWithPercent = value; }
            }

            /// <summary>Gets or sets the Edit format observer associated with the EDD parameter.</summary>
            /// <remarks>Only one unit observer can be associated with an EDD parameter.
            /// The observer is automatically notified when the EditFormat property is changes and
            /// possible display format controls are automatically updated whenever the user changes the value.</remarks>
            public IEddEditFormatObserver EditFormatObserver
            {
                get { return EditFormatProperty.EditFormatObserver; }
                set { EditFormatProperty.EditFormatObserver = value; }
            }

            protected IEddEditFormatProperty EditFormatProperty
            {
                get { return _EditFormatProperty; }
            }
            #endregion IEddEditFormatProperty Members

            #region IEddStyleProperty Members

            public string Style
            {
                get { return StyleProperty.Style; }
                set { StyleProperty.Style = value; }
            }

            public event EventHandler StyleChanged
            {
                add { StyleProperty.StyleChanged += value; }
                remove { StyleProperty.StyleChanged -= value; }
            }

            /// <summary>Gets or sets the style observer associated with the EDD parameter.</summary>
            /// <remarks>Only one style observer can be associated with an EDD parameter.
            /// The observer is automatically notified when the Style property is changes.</remarks>
            public IEddStyleObserver StyleObserver
            {
                get { return StyleProperty.StyleObserver; }
                set { StyleProperty.StyleObserver = value; }
            }

            protected IEddStyleProperty StyleProperty
            {
                get { return _StyleProperty; }
            }
            #endregion

            #region IEddMenuQualifiersProperty

            /// <summary>
            /// Accessing menu qualifiers always throws NotSupportedException, whether the property
            /// or its event is used.
            /// </summary>
            public EddMenuItemQualifiers MenuQualifiers
            {
                get { throw new NotSupportedException("The MenuQualifiers property is not supported."); }
                set { throw new NotSupportedException("The MenuQualifiers property is not supported."); }
            }

            public event EventHandler MenuQualifiersChanged
            {
                add { throw new NotSupportedException("The MenuQualifiersChanged event is not supported."); }
                remove { throw new NotSupportedException("The MenuQualifiersChanged event is not supported."); }
            }
            #endregion IEddMenuQualifiersProperty
        }
        #endregion CoordinateVariable class

        #region YTData class **********************************************************************
        private class YTData
        { 
            private EddWaveFormPoint _XValues;
            private EddWaveFormPoint[] _YValues;

            #region Constructor ***********************************************************************
            public YTData(EddWaveFormPoint xValues, EddWaveFormPoint[] yValues)
            {
                _XValues = xValues;
                _YValues = yValues;
                
                // Both x variables are watched, because a change to either the start or the step
                // moves every generated point.
                if (_XValues.VariableX != null)
                    ((IEddVariableValueProperty) _XValues.VariableX).VariableValueChanged += new EventHandler(OnXValuesChanged);
                
                if (_XValues.VariableY != null)
                    ((IEddVariableValueProperty) _XValues.VariableY).VariableValueChanged += new EventHandler(OnXValuesChanged);
            }
            #endregion Constructor

            #region Release ***************************************************************************
            /// <summary>
            /// Handlers are removed before the start point is released. The y templates are
            /// released too, so the helper must not be used after this call; GetPoints then returns
            /// an empty array.
            /// </summary>
            public void Release()
            {
                if (_XValues != null)
                {
                    if (_XValues.VariableX != null)
                        ((IEddVariableValueProperty) _XValues.VariableX).VariableValueChanged -= new EventHandler(OnXValuesChanged);
                    
                    if (_XValues.VariableY != null)
                        ((IEddVariableValueProperty) _XValues.VariableY).VariableValueChanged -= new EventHandler(OnXValuesChanged);
                    
                    _XValues.Release();
                    _XValues = null;
                }
                
                if (_YValues != null)
                {
                    foreach (EddWaveFormPoint point in _YValues)
                    {
                        point.Release();
                    }
                    
                    _YValues = null;
                }
            }
            #endregion Release

            #region Get Points ************************************************************************
            /// <summary>
            /// Builds one point per y template: x starts at the start value and grows by the step
            /// for each point. For example start 0, step 0.5 and three y values give x = 0, 0.5,
            /// 1.0. A NaN start or step gives an empty array. Variable y values are cloned so that
            /// each generated point owns its own variable and releasing it leaves the template
            /// intact.
            /// </summary>
            public EddWaveFormPoint[] GetPoints()
            {
                ArrayList points = new ArrayList();
                
                if (_XValues != null && _YValues != null && _YValues.Length > 0)
                {
                    double x = _XValues.X;
                    double y = _XValues.Y;
                    
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        for (int index = 0; index < _YValues.Length; index++)
                        {
                            EddWaveFormPoint point = _YValues[index];
                            EddWaveFormPoint newPoint = new EddWaveFormPoint();
                            
                            newPoint.X = x;
                            CoordinateVariable variable = point.VariableY as CoordinateVariable;
                            
                            if (variable != null)
                                newPoint.VariableY = variable.Clone();
                            else
                                newPoint.Y = point.Y;
                            
                            points.Add(newPoint);
                            // The step is added after the point is stored, so the first point sits
                            // exactly at the start value.
                            x += y;
                        }
                    }
                }
                
                return (EddWaveFormPoint[]) points.ToArray(typeof(EddWaveFormPoint));
            }
            #endregion Get Points

            #region Variable ValueChanged handlers ****************************************************
            /// <summary>
            /// Subscribers are notified only when both start and step are numbers. A NaN in either,
            /// for example a variable not yet read, raises no regeneration.
            /// </summary>
            private void OnXValuesChanged(object sender, EventArgs e)
            {
                if (_XValues != null)
                {
                    double x = _XValues.X;
                    double y = _XValues.Y;
                    
                    if (!double.IsNaN(x) && !double.IsNaN(y))
                    {
                        EventHandler handler = _PointsChanged;
                        
                        if (handler != null)
                            handler(this, EventArgs.Empty);
                    }
                }
            }
            #endregion Variable ValueChanged handlers

            #region Events ****************************************************************************
            private EventHandler _PointsChanged;

            public event EventHandler PointsChanged
            {
                // Synchronized accessors lock on the instance, so adding and removing handlers
                // from different threads cannot lose a subscription.
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    _PointsChanged += value;
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    _PointsChanged -= value;
                }
            }
            #endregion Events
        }
        #endregion YTData class
    }
}
