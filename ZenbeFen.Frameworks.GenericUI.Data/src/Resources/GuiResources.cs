/*
 * Groups the string keys under which the framework's texts and images are looked up. Each key is
 * its nested class path written as text, such as DtmActionArea.OkButton. Image keys carry an extra
 * Images prefix, so a text and an image for the same state never share a key. The keys are const,
 * so their values are compiled into every caller, and a changed value takes effect there only
 * after the callers are rebuilt.
 */
namespace ZenbeFen.Frameworks.GenericUI.Data.Resources
{
    /// <summary>
    /// Marks the assembly and namespace of the framework's resources (images and strings), which
    /// the bridge registers with the resource manager, and names their keys.
    /// </summary>
    public static class GuiResources
    {
        /// <summary>
        /// Keys for the texts of the close, OK, cancel and apply buttons of the action area.
        /// </summary>
        public static class DtmActionArea
        {
            public const string CloseButton = "DtmActionArea.CloseButton";
            public const string OkButton = "DtmActionArea.OkButton";
            public const string CancelButton = "DtmActionArea.CancelButton";
            public const string ApplyButton = "DtmActionArea.ApplyButton";
        }

        /// <summary>
        /// Keys for parameter information texts: the Enter and Escape messages and the ranges text.
        /// </summary>
        public static class DtmParameterInfo
        {
            public const string PressEnterMessage = "DtmParameterInfo.PressEnterMessage";
            public const string PressEscapeMessage = "DtmParameterInfo.PressEscapeMessage";
            public const string Ranges = "DtmParameterInfo.Ranges";
        }

        /// <summary>
        /// Keys for parameter state texts, one for each state name, plus ParameterState.
        /// </summary>
        public static class DtmParameterState
        {
            public const string Modified = "DtmParameterState.Modified";
            public const string WriteFailed = "DtmParameterState.WriteFailed";
            public const string ModifiedWrong = "DtmParameterState.ModifiedWrong";
            public const string ModifiedOutOfRange = "DtmParameterState.ModifiedOutOfRange";
            public const string ModifiedInvalidFormat = "DtmParameterState.ModifiedInvalidFormat";
            public const string ModifiedInvalidAsciiString = "DtmParameterState.ModifiedInvalidAsciiString";
            public const string ModifiedTooLong = "DtmParameterState.ModifiedTooLong";
            public const string Insecure = "DtmParameterState.Insecure";
            public const string Invalid = "DtmParameterState.Invalid";
            public const string Dynamic = "DtmParameterState.Dynamic";
            public const string DefaultWriteFailed = "DtmParameterState.DefaultWriteFailed";
            public const string ParameterState = "DtmParameterState.ParameterState";
        }

        /// <summary>
        /// Keys for the status texts of an EDD method, one for each status name from BeginSequence
        /// to Unknown.
        /// </summary>
        public static class EddMethodStatus
        {
            public const string BeginSequence = "EddMethodStatus.BeginSequence";
            public const string EndSequence = "EddMethodStatus.EndSequence";
            public const string Finished = "EddMethodStatus.Finished";
            public const string Inactive = "EddMethodStatus.Inactive";
            public const string Running = "EddMethodStatus.Running";
            public const string WaitingIO = "EddMethodStatus.WaitingIO";
            public const string WaitingTime = "EddMethodStatus.WaitingTime";
            public const string WaitingUserInput = "EddMethodStatus.WaitingUserInput";
            public const string Aborting = "EddMethodStatus.Aborting";
            public const string Unknown = "EddMethodStatus.Unknown";
        }

        /// <summary>
        /// Keys for the texts of the method dialog's buttons.
        /// </summary>
        public static class MethodGUI
        {
            public const string DialogButtonText = "MethodGUI.DialogButtonText";
            public const string AbortButtonText = "MethodGUI.AbortButtonText";
        }

        /// <summary>
        /// Keys for the legend texts. The DetailedLegend keys match the parts that ChartData and
        /// GraphData carry: help, chart, graph, sources, axes, variables and waveforms.
        /// </summary>
        public static class LegendGUI
        {
            public const string LegendText = "LegendGUI.LegendText";
            public const string DetailedLegendShowHelpText = "LegendGUI.DetailedLegendShowHelpText";
            public const string DetailedLegendChartText = "LegendGUI.DetailedLegendChartText";
            public const string DetailedLegendGraphText = "LegendGUI.DetailedLegendGraphText";
            public const string DetailedLegendHelpText = "LegendGUI.DetailedLegendHelpText";
            public const string DetailedLegendSourceText = "LegendGUI.DetailedLegendSourceText";
            public const string DetailedLegendAxisText = "LegendGUI.DetailedLegendAxisText";
            public const string DetailedLegendVariableText = "LegendGUI.DetailedLegendVariableText";
            public const string DetailedLegendWaveFormText = "LegendGUI.DetailedLegendWaveFormText";
        }

        /// <summary>
        /// Image keys repeat the group names of the text keys after the Images prefix.
        /// </summary>
        public static class Images
        {
            /// <summary>
            /// Keys for images outside any state group: an empty image and a running one.
            /// </summary>
            public static class Common
            {
                public const string Empty = "Images.Common.Empty";
                public const string Running = "Images.Common.Running";
            }
            /// <summary>
            /// These image keys mostly mirror the text state names. Dynamic1, Dynamic2 and IconSet
            /// have no text counterpart.
            /// </summary>
            public static class DtmParameterState
            {
                public const string Modified = "Images.DtmParameterState.Modified";
                public const string WriteFailed = "Images.DtmParameterState.WriteFailed";
                public const string ModifiedWrong = "Images.DtmParameterState.ModifiedWrong";
                public const string ModifiedOutOfRange = "Images.DtmParameterState.ModifiedOutOfRange";
                public const string ModifiedInvalidFormat = "Images.DtmParameterState.ModifiedInvalidFormat";
                public const string Insecure = "Images.DtmParameterState.Insecure";
                public const string Invalid = "Images.DtmParameterState.Invalid";
                public const string Dynamic1 = "Images.DtmParameterState.Dynamic1";
                public const string Dynamic2 = "Images.DtmParameterState.Dynamic2";
                public const string Dynamic = "Images.DtmParameterState.Dynamic";
                public const string IconSet = "Images.DtmParameterState.IconSet";
            }
        }
    }
}
