using System;
using Torrarex.Win10.Utils.CoreError;

namespace Torrarex.Win10.Core.Errors
{
    public class CoreExceptionHelper : ICoreExceptionHelper
    {
        /// <summary>
        /// Keeps a CoreException; wraps any other exception with the given code and its message.
        /// </summary>
        public CoreException Handle(Exception exception, CoreError errorCode)
        {
            return exception as CoreException ?? new CoreException(errorCode, exception.Message, exception);
        }
    }
}
