namespace ZenbeFen.Frameworks.GenericUI.Logic
{
    /// <summary>The texts of the logic layer's errors (format arguments: command or action, entity).</summary>
    public static class LogicHelper
    {
        public const string UnsupportedActionByEddEntityErrorFormat = "The action {0} is not supported by the EDD entity {1}.";
        public const string UnableGetEddCommandErrorFormat = "Unable to get the {0} command for the EDD entity {1}.";
        public const string AttemptExecExecutingEddCommandErrorFormat = "The {0} command of the EDD entity {1} is still executing.";
        public const string ExecFailedEddCommandErrorFormat = "The {0} command of the EDD entity {1} failed.";
    }
}
