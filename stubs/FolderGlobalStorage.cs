// Stand-in for the game's remote global storage, that news.js is downloaded from: serves the files of a local folder.
// Compiled into the example and the tests, which hand it to the news module as the game hands in its storage.
using System.IO;
using System.Threading.Tasks;
using Torrarex.Win10.Core.Storage.Global;

namespace Stubs
{
    public class FolderGlobalStorage : IGlobalStorage
    {
        private readonly string _folder;

        public FolderGlobalStorage(string folder)
        {
            _folder = folder;
        }

        public Task<string> ReadFileAsync(GlobalDataType dataType, int groupId, string fileName)
        {
            var path = Path.Combine(_folder, fileName);
            return Task.FromResult(File.Exists(path) ? File.ReadAllText(path) : null);
        }
    }
}
