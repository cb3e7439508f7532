/*
 * Holds the item names that the method dialog and method value handling code use to look up a menu
 * and variables by name. Every entry is a static string rather than a const, so callers read the
 * current value when they run and code could reassign it.
 */
namespace DeviceDriver
{
    public class CMethodGUIConsts
    {
        /// <summary>
        /// Name of the menu used as the method dialog's main menu.
        /// </summary>
        public static string _cstrMethodGUI_MainMenu = "A5List2In1Out419";

        /// <summary>
        /// Variable holding the tag shown in the method dialog.
        /// </summary>
        public static string _cstrVarName_MethodGUI_PDTAG = "A5Var413_7";

        /// <summary>
        /// Names for the dialog's fields: method name and state, prompt, icon, choice lists with
        /// their results, edit field and buttons.
        /// </summary>
        public static string _cstrVarName_MethodGUI_MethodName = "A5Var418_12";
        public static string _cstrVarName_MethodGUI_MethodStatus = "A5Var418_13";
        public static string _cstrVarName_MethodGUI_GUIStatus = "A5Var418_14";
        public static string _cstrVarName_MethodGUI_MethodAccessMode = "A5Var418_15";
        public static string _cstrVarName_MethodGUI_ButtonBarAbort = "A5Var418_17";
        public static string _cstrVarName_MethodGUI_VisibleDialogElements = "A5Var418_18";
        public static string _cstrVarName_MethodGUI_Choices = "A5Var418_20";
        public static string _cstrVarName_MethodGUI_ChoicesResult = "A5Var418_21";
        public static string _cstrVarName_MethodGUI_MultiChoices = "A5Var418_25";
        public static string _cstrVarName_MethodGUI_MultiChoicesResult = "A5Var418_26";
        public static string _cstrVarName_MethodGUI_PromptMessage = "A5Var418_27";
        public static string _cstrVarName_MethodGUI_Icon = "A5Var418_30";
        public static string _cstrVarName_MethodGUI_EditFieldVarName = "A5Var418_33";
        public static string _cstrVarName_MethodGUI_DialogButton1 = "A5Var418_36_1";

        /// <summary>
        /// One variable for each value type that a method can request, from char and integers
        /// through float, double, string, password, date and time.
        /// </summary>
        public static string _cstrVarName_MethodExec_ValueChar = "A5Var421";
        public static string _cstrVarName_MethodExec_ValueSInt2 = "A5Var422";
        public static string _cstrVarName_MethodExec_ValueSInt4 = "A5Var423";
        public static string _cstrVarName_MethodExec_ValueUInt2 = "A5Var424";
        public static string _cstrVarName_MethodExec_ValueUInt4 = "A5Var425";
        public static string _cstrVarName_MethodExec_ValueFloat = "A5Var426";
        public static string _cstrVarName_MethodExec_ValueDouble = "A5Var427";
        public static string _cstrVarName_MethodExec_ValueString = "A5Var428";
        public static string _cstrVarName_MethodExec_ValuePassword = "VIB_HK_ENTER_PASSW";
        public static string _cstrVarName_MethodExec_ValueDate = "A5Var433";
        public static string _cstrVarName_MethodExec_ValueTime = "A5Var434";
    }
}
