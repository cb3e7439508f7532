/*
 * Looks up the logic layer's error texts in the string resources of GuiResources' assembly, under
 * a base name built from GuiResources' namespace. Each property reads the resource again on every
 * call, so the text follows the UI culture current at that moment. ResourceManager.GetString
 * returns null for a missing key.
 */
using System.Resources;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;

namespace ZenbeFen.Frameworks.GenericUI.Logic
{
    /// <summary>
    /// The texts of the logic layer's errors (format arguments: command or action, entity), from
    /// the framework's string resources.
    /// </summary>
    public static class LogicHelper
    {
        private static readonly ResourceManager _Strings =
            new ResourceManager(typeof(GuiResources).Namespace + ".ZenbeFen.Frameworks.GenericUI.Resources.Strings", typeof(GuiResources).Assembly);

        public static string UnsupportedActionByEddEntityErrorFormat { get { return _Strings.GetString("LogicHelper.UnsupportedActionByEddEntityErrorFormat"); } }
        public static string UnableGetEddCommandErrorFormat { get { return _Strings.GetString("LogicHelper.UnableGetEddCommandErrorFormat"); } }
        public static string AttemptExecExecutingEddCommandErrorFormat { get { return _Strings.GetString("LogicHelper.AttemptExecExecutingEddCommandErrorFormat"); } }
        public static string ExecFailedEddCommandErrorFormat { get { return _Strings.GetString("LogicHelper.ExecFailedEddCommandErrorFormat"); } }
    }
}
