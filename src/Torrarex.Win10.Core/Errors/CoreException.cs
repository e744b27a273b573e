using System;
using Torrarex.Win10.Utils.CoreError;

namespace Torrarex.Win10.Core.Errors
{
    /// <summary>
    /// Error of the core, with its code.
    /// </summary>
    public class CoreException : Exception
    {
        public CoreException(CoreError errorCode, string message, Exception innerException = null) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public CoreError ErrorCode { get; }

        /// <summary>
        /// Name of the game the message is shown in.
        /// </summary>
        public string GameName { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(GameName) ? Message : GameName + ": " + Message;
        }
    }
}
