/*
 * Opens the help file configured for the command's origin: the configuration maps the origin to a
 * file and then resolves that to a path. A path that is empty or not on disk ends the command with
 * a GuiCommandException instead of a result. The help window is owned by the bridge's user
 * interface when that is a Control. Once help was shown, the command finishes with success.
 */
using System;
using System.IO;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Commands;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge
{
    /// <summary>
    /// Opens the help file that the configuration names for the origin, at the context's keyword
    /// when the help context mode asks for DD item names.
    /// </summary>
    public class DtmShowHelpCommand : GuiCommandBase, IDtmShowHelpCommand
    {
        public DtmShowHelpCommand(IDtmBridge dtmBridge, HelpOrigin helpOrigin, string helpContext)
            : base(dtmBridge)
        {
            _HelpOrigin = helpOrigin;
            _HelpContext = helpContext;
        }

        protected override void ExecuteImpl()
        {
            IGuiConfiguration configuration = DtmBridge.GuiConfiguration;
            string helpFile = configuration.LocateHelpFile(configuration.DtmHelpSettings.GetHelpFile(_HelpOrigin));
            if (GuiHelper.IsNullOrEmptyString(helpFile) || !File.Exists(helpFile))
            {
                throw new GuiCommandException(string.Format("No help file for {0}.", _HelpOrigin));
            }
            Control owner = DtmBridge.DtmUserInterface as Control;
            // An empty or null context opens the file plainly even in DD_ITEMNAME mode, and any
            // other mode ignores the context.
            if (configuration.DtmHelpSettings.HelpContextMode == HelpContextMode.DD_ITEMNAME && !GuiHelper.IsNullOrEmptyString(_HelpContext))
            {
                Help.ShowHelp(owner, helpFile, HelpNavigator.KeywordIndex, _HelpContext);
            }
            else
            {
                Help.ShowHelp(owner, helpFile);
            }
            Finish(GuiCommandFinishedEventArgs.Success);
        }

        private readonly HelpOrigin _HelpOrigin;
        private readonly string _HelpContext;
    }
}
