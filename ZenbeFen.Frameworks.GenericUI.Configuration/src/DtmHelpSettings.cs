/*
 * Holds the help context mode and two help file names, one for the instantiated DTM and one for
 * the device. The names are kept in an array indexed by the numeric HelpOrigin value.
 */
using System;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>Controls Help.</summary>

    public class DtmHelpSettings : IDtmHelpSettings
    {
        #region IDtmHelpSettings Member
        public DtmHelpSettings( HelpContextMode helpContexMode, string dtmHelpFile, string deviceHelpFile )
        {
            _HelpContextMode = helpContexMode;
            _HelpFiles = new String[2];
            // Indexing a two-slot array by the enum's numeric value requires InstantiatedDtm and
            // Device to map to 0 and 1.
            _HelpFiles[ (int)HelpOrigin.InstantiatedDtm ] = dtmHelpFile;
            _HelpFiles[ (int)HelpOrigin.Device ] = deviceHelpFile;
        }

        /// <summary>
        /// ContextSensitiveHelp is redirected to the device file. Any other origin whose number
        /// lies outside 0..1 throws IndexOutOfRangeException.
        /// </summary>
        public string GetHelpFile(HelpOrigin helpOrigin)
        {
            // Context-sensitive help (a variable's help link) opens in the device's help file.
            return _HelpFiles[ helpOrigin == HelpOrigin.ContextSensitiveHelp ? (int)HelpOrigin.Device : (int)helpOrigin ];
        }

        public HelpContextMode HelpContextMode
        {
            get
            {
                return _HelpContextMode;
            }
        }
        #endregion

        readonly string[] _HelpFiles;

        HelpContextMode _HelpContextMode;
    }
}
