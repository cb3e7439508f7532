/*
 * Holds, read-only, how parameters are shown and edited; GuiConfigurationBuilder builds it by
 * reflection, matching each constructor parameter to a file attribute and a default property of
 * the same name with its first letter raised.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>Settings of how parameters are shown and edited. The fourteenth argument is read by no part.</summary>
    public class ParameterPresentationSettings : IParameterPresentationSettings
    {
        /// <summary>
        /// Parameter order and names both matter: the builder passes arguments by position and
        /// derives each attribute name from the parameter name, so renaming a parameter changes
        /// which attribute is read.
        /// </summary>
        public ParameterPresentationSettings(
            int maximumWidth,
            int minimumWidth,
            int minimumWidthOnMethodGUI,
            bool useEditFormatValidation,
            bool alingNumericValues,
            bool defaultStatusIconPosition,
            bool showFDTErrorMessageOnWrite,
            bool allowAcceptOutOfRangeValues,
            bool bestFitComboBoxPopup,
            bool useCurrentCenturyForDevice,
            bool showStaticHintOnEdit,
            bool useUtcTimeForDevice,
            bool useIEC64BitTimeValue,
            bool unused,
            StringCollection paddedEddDataTypes)
        {
            _MaximumWidth = maximumWidth;
            _MinimumWidth = minimumWidth;
            _MinimumWidthOnMethodGUI = minimumWidthOnMethodGUI;
            _UseEditFormatValidation = useEditFormatValidation;
            // The attribute in the file is spelled AlingNumericValues too, since it is derived
            // from this parameter name.
            _AlingNumericValues = alingNumericValues;
            _DefaultStatusIconPosition = defaultStatusIconPosition;
            _ShowFDTErrorMessageOnWrite = showFDTErrorMessageOnWrite;
            _AllowAcceptOutOfRangeValues = allowAcceptOutOfRangeValues;
            _BestFitComboBoxPopup = bestFitComboBoxPopup;
            _UseCurrentCenturyForDevice = useCurrentCenturyForDevice;
            _ShowStaticHintOnEdit = showStaticHintOnEdit;
            _UseUtcTimeForDevice = useUtcTimeForDevice;
            _UseIEC64BitTimeValue = useIEC64BitTimeValue;
            // The collection is stored as passed, not copied, so changes made to it through
            // PaddedEddDataTypes are seen by every holder of this object.
            _PaddedEddDataTypes = paddedEddDataTypes;
        }

        /// <summary>
        /// Widths are taken as given; nothing here checks that MinimumWidth stays below
        /// MaximumWidth or that either is positive.
        /// </summary>
        public int MaximumWidth { get { return _MaximumWidth; } }
        private readonly int _MaximumWidth;

        public int MinimumWidth { get { return _MinimumWidth; } }
        private readonly int _MinimumWidth;

        public int MinimumWidthOnMethodGUI { get { return _MinimumWidthOnMethodGUI; } }
        private readonly int _MinimumWidthOnMethodGUI;

        public bool UseEditFormatValidation { get { return _UseEditFormatValidation; } }
        private readonly bool _UseEditFormatValidation;

        public bool AlingNumericValues { get { return _AlingNumericValues; } }
        private readonly bool _AlingNumericValues;

        public bool DefaultStatusIconPosition { get { return _DefaultStatusIconPosition; } }
        private readonly bool _DefaultStatusIconPosition;

        public bool ShowFDTErrorMessageOnWrite { get { return _ShowFDTErrorMessageOnWrite; } }
        private readonly bool _ShowFDTErrorMessageOnWrite;

        public bool AllowAcceptOutOfRangeValues { get { return _AllowAcceptOutOfRangeValues; } }
        private readonly bool _AllowAcceptOutOfRangeValues;

        public bool BestFitComboBoxPopup { get { return _BestFitComboBoxPopup; } }
        private readonly bool _BestFitComboBoxPopup;

        public bool UseCurrentCenturyForDevice { get { return _UseCurrentCenturyForDevice; } }
        private readonly bool _UseCurrentCenturyForDevice;

        public bool ShowStaticHintOnEdit { get { return _ShowStaticHintOnEdit; } }
        private readonly bool _ShowStaticHintOnEdit;

        public bool UseUtcTimeForDevice { get { return _UseUtcTimeForDevice; } }
        private readonly bool _UseUtcTimeForDevice;

        public bool UseIEC64BitTimeValue { get { return _UseIEC64BitTimeValue; } }
        private readonly bool _UseIEC64BitTimeValue;

        /// <summary>
        /// Null only when neither the file nor the defaults supply it; an attribute in the file
        /// always yields a collection, possibly empty.
        /// </summary>
        public StringCollection PaddedEddDataTypes { get { return _PaddedEddDataTypes; } }
        private readonly StringCollection _PaddedEddDataTypes;
    }
}
