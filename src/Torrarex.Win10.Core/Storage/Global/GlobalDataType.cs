namespace Torrarex.Win10.Core.Storage.Global
{
    /// <summary>
    /// Kinds of data the game keeps in its global storage.
    /// </summary>
    public enum GlobalDataType
    {
        News
    }
}
