/*
 * Declares typed observers: each extends IObserver and redeclares Value with new, giving it the
 * type of its attribute. Labels, help and formats are strings; ranges, enum items and vectors are
 * arrays; chart and display settings are enums, a Color or an int. Through the derived interface a
 * caller reads a typed value without a cast. Through IObserver it reaches IObserver's own Value,
 * since new hides rather than overrides.
 */
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Observers
{
    // Typed views of an observer's value, one per observed attribute (see the wrappers in
    // ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers).
    public interface IDtmTouchModeObserver : IObserver { new bool Value { get; } }
    public interface IDtmUserInfoObserver : IObserver { new IDtmUserInfo Value { get; } }
    /// <summary>
    /// Axis range and axis view range each deliver one IEddRangeInterval, whereas
    /// IEddRangesObserver delivers an array of them.
    /// </summary>
    public interface IEddAxisRangeObserver : IObserver { new IEddRangeInterval Value { get; } }
    public interface IEddAxisRefObserver : IObserver { new IEddEntityRef Value { get; } }
    public interface IEddAxisScalingObserver : IObserver { new EddAxisScalingType Value { get; } }
    public interface IEddAxisViewRangeObserver : IObserver { new IEddRangeInterval Value { get; } }
    public interface IEddChartTypeObserver : IObserver { new EddChartType Value { get; } }
    public interface IEddCycleTimeObserver : IObserver { new int Value { get; } }
    public interface IEddDisplayFormatObserver : IObserver { new string Value { get; } }
    public interface IEddEditDisplayItemsObserver : IObserver { new IEddEditDisplayItem[] Value { get; } }
    public interface IEddEditFormatObserver : IObserver { new string Value { get; } }
    public interface IEddEmphasisObserver : IObserver { new bool Value { get; } }
    /// <summary>
    /// Delivers the whole set of enumeration items at once as an array, each item with its value,
    /// label and help.
    /// </summary>
    public interface IEddEnumItemsObserver : IObserver { new IEddEnumItem[] Value { get; } }
    public interface IEddGridOrientationObserver : IObserver { new EddGridOrientation Value { get; } }
    public interface IEddGridVectorsObserver : IObserver { new IEddVector[] Value { get; } }
    public interface IEddHandlingObserver : IObserver { new EddHandlingFlags Value { get; } }
    public interface IEddHelpLinkObserver : IObserver { new string Value { get; } }
    public interface IEddHelpObserver : IObserver { new string Value { get; } }
    public interface IEddImageLinkObserver : IObserver { new IEddEntityRef Value { get; } }
    /// <summary>
    /// IEddImagePathObserver delivers an Image, the same type as IEddParameterImageObserver, while
    /// IEddImageLinkObserver gives an entity reference.
    /// </summary>
    public interface IEddImagePathObserver : IObserver { new Image Value { get; } }
    public interface IEddLabelObserver : IObserver { new string Value { get; } }
    public interface IEddLengthObserver : IObserver { new int Value { get; } }
    public interface IEddLineColorObserver : IObserver { new Color Value { get; } }
    public interface IEddLineTypeObserver : IObserver { new IEddLineType Value { get; } }
    public interface IEddMembersObserver : IObserver { new IEddMember[] Value { get; } }
    public interface IEddMenuItemsObserver : IObserver { new IEddMenuItem[] Value { get; } }
    public interface IEddParameterImageObserver : IObserver { new Image Value { get; } }
    public interface IEddRangesObserver : IObserver { new IEddRangeInterval[] Value { get; } }
    public interface IEddSizeObserver : IObserver { new IEddSize Value { get; } }
    public interface IEddStatusHelpObserver : IObserver { new string Value { get; } }
    /// <summary>
    /// The only observer with members beyond Value: ErrorInformationValue and ErrorNumberValue go
    /// with the status.
    /// </summary>
    public interface IEddStatusObserver : IObserver { new EddEntityStatus Value { get; } string ErrorInformationValue { get; } int ErrorNumberValue { get; } }
    public interface IEddStyleObserver : IObserver { new string Value { get; } }
    public interface IEddUnitObserver : IObserver { new string Value { get; } }
    public interface IEddValidationRegExObserver : IObserver { new string Value { get; } }
    public interface IEddValidityObserver : IObserver { new bool Value { get; } }
    public interface IEddVariableTypeObserver : IObserver { new IEddVariableType Value { get; } }
    public interface IEddVariableValueObserver : IObserver { new IEddVariableValue Value { get; } }
    /// <summary>
    /// Connection state, data source and, above, user info are the same types that DtmInfo exposes
    /// through its properties and events.
    /// </summary>
    public interface IDtmConnectionStateObserver : IObserver { new DtmConnectionState Value { get; } }
    public interface IDtmDataSourceInfoObserver : IObserver { new IDtmDataSourceInfo Value { get; } }
    /// <summary>
    /// Waveform data and key points share the point array type, each point an X and a Y as doubles.
    /// </summary>
    public interface IEddWaveFormDataObserver : IObserver { new IEddWaveFormPoint[] Value { get; } }
    public interface IEddWaveFormKeyPointsObserver : IObserver { new IEddWaveFormPoint[] Value { get; } }
    public interface IEddWaveFormTypeObserver : IObserver { new EddWaveFormType Value { get; } }
}
