/*
 * Defines the framework's exception hierarchy. GuiException is the common base, and the argument,
 * invalid-operation and command subclasses only forward the message and inner exception, so one
 * catch of GuiException covers them all.
 */
using System;

namespace ZenbeFen.Frameworks.GenericUI.Core
{
    /// <summary>An error of the framework.</summary>
    public class GuiException : Exception
    {
        public GuiException(string message) : base(message) { }
        public GuiException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class GuiArgumentException : GuiException
    {
        public GuiArgumentException(string message) : base(message) { }
        public GuiArgumentException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// The parameter name is folded into the message text, and no inner exception is kept. For
        /// example, message "Bad value" and paramName "x" give "Bad value (x)".
        /// </summary>
        public GuiArgumentException(string message, string paramName) : base(message + " (" + paramName + ")") { }
    }

    public class GuiInvalidOperationException : GuiException
    {
        public GuiInvalidOperationException(string message) : base(message) { }
        public GuiInvalidOperationException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Commands
{
    /// <summary>A command that failed.</summary>
    public class GuiCommandException : ZenbeFen.Frameworks.GenericUI.Core.GuiException
    {
        public GuiCommandException(string message) : base(message) { }
        public GuiCommandException(string message, Exception innerException) : base(message, innerException) { }
    }
}
