namespace Torrarex.Win10.Utils.CoreError
{
    /// <summary>
    /// Error codes of the core.
    /// </summary>
    public enum CoreError
    {
        Undefined,
        FileNotFound,
        InvalidFormat,
        ValidationFailed
    }
}
