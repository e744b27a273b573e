using System.Threading.Tasks;

namespace Torrarex.Win10.Core.Storage.Global
{
    /// <summary>
    /// The game's global storage, that data files are read from. The game hands it in.
    /// </summary>
    public interface IGlobalStorage
    {
        /// <summary>
        /// Reads the text of a file, or null when the storage doesn't hold it.
        /// </summary>
        Task<string> ReadFileAsync(GlobalDataType dataType, int groupId, string fileName);
    }
}
