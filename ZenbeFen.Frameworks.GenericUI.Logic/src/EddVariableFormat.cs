using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Logic
{
    /// <summary>Which format a variable's value is shown or parsed with.</summary>
    public static class EddVariableFormat
    {
        /// <summary>The display format when displaying; else the edit format, or without one the display format.</summary>
        public static string Select(IEddVariable variable, bool display)
        {
            if (display || GuiHelper.IsNullOrEmptyString(variable.EditFormat))
            {
                return variable.DisplayFormat;
            }
            return variable.EditFormat;
        }
    }
}
