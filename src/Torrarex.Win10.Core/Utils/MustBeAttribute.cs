using System;

namespace Torrarex.Win10.Core.Utils
{
    /// <summary>
    /// Marks a data member that loaded data must hold.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MustBeAttribute : Attribute
    {
    }
}
