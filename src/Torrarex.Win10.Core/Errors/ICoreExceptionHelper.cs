using System;
using Torrarex.Win10.Utils.CoreError;

namespace Torrarex.Win10.Core.Errors
{
    /// <summary>
    /// What a failure is reported through: turns it into the CoreException that is handed on.
    /// </summary>
    public interface ICoreExceptionHelper
    {
        CoreException Handle(Exception exception, CoreError errorCode);
    }
}
