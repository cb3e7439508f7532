/*
 * Immutable holder for menu and editing settings: the constructor takes every value once, and each
 * property returns its stored field unchanged. Null is turned into empty for three menu-related
 * strings on entry. The toolbar menu, root menu style and culture are kept exactly as passed, so
 * those three may come back null.
 */
using System;
using System.Globalization;

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>Controls menu structure and root menu accessLevel.</summary>

    public class DtmSettings : IDtmSettings
    {
        public DtmSettings(
            String customProductId,
            String rootMenu,
            String dtmIdentificationAreaMenu,
            EddAccessType rootMenuAccess,
            DtmEditMode editMode,
            DtmDirectEditModeType directEditModeType,
            CultureInfo defaultLanguageId,
            String toolbarMenu,
            String rootMenuStyle )
        {
            // Null becomes String.Empty for the product ID and the two menu names, so readers of
            // these three properties always get a non-null string. Passing empty and passing null
            // give the same result.
            _CustomProductId = customProductId != null ? customProductId : String.Empty;
            _RootMenu = rootMenu != null ? rootMenu : String.Empty;
            _DtmIdentificationAreaMenu = dtmIdentificationAreaMenu != null ? dtmIdentificationAreaMenu : String.Empty;

            _RootMenuAccess = rootMenuAccess;
            _EditMode = editMode;
            _DirectEditModeType = directEditModeType;
            // No null check here: DefaultLanguageId returns whatever culture was given, including
            // null.
            _DefaultLanguageId = defaultLanguageId;
            // Unlike the menu names above, these two strings are stored without replacing null.
            _ToolbarMenu = toolbarMenu;
            _RootMenuStyle = rootMenuStyle;
        }

        #region IDtmSettings Member

        /// <summary>The custom product ID.</summary>

        public string CustomProductId
        {
            get
            {
                return _CustomProductId;
            }
        }

        /// <summary>Gets the menu to build the menu structure from.</summary>

        public string RootMenu
        {
            get
            {
                return _RootMenu;
            }
        }
        
        /// <summary>The identification area menu in the right head.</summary>

        public string DtmIdentificationAreaMenu
        {
            get
            {
                return _DtmIdentificationAreaMenu;
            }
        }
        
        /// <summary>EddAccessLevel - normal/advanced/expert.</summary>

        public EddAccessType RootMenuAccess
        {
            get
            {
                return _RootMenuAccess;
            }
        }

        /// <summary>Dtm edit mode - offline/online.</summary>

        public DtmEditMode EditMode
        {
            get
            {
                return _EditMode;
            }
        }

        /// <summary>Direct parameter editing.</summary>

        public DtmDirectEditModeType DirectEditModeType
        {
            get
            {
                return _DirectEditModeType;
            }
        }

        /// <summary>Set the language ID to use.</summary>

        public CultureInfo DefaultLanguageId
        {
            get
            {
                return _DefaultLanguageId;
            }
        }
        
        /// <summary>Choose the toolbar .</summary>

        public string ToolbarMenu
        {
            get
            {
                return _ToolbarMenu;
            }
        }
        
        /// <summary>Switch border lines of menus on/off.</summary>

        public string RootMenuStyle
        {
            get
            {
                return _RootMenuStyle;
            }
        }

        #endregion

        /// <summary>
        /// Every field is set in the constructor and nowhere else in this class, so a settings
        /// object keeps its values after creation.
        /// </summary>
        readonly string _RootMenu;
        readonly string _CustomProductId;
        readonly EddAccessType _RootMenuAccess;
        readonly DtmEditMode _EditMode;
        readonly DtmDirectEditModeType _DirectEditModeType;
        readonly string _DtmIdentificationAreaMenu;
        CultureInfo _DefaultLanguageId;
        readonly string _ToolbarMenu;
        readonly string _RootMenuStyle;
    }
}
