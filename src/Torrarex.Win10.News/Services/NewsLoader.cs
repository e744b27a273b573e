/*
 * Loads the news data set and adds one check to the inherited validation. Load passes group 101,
 * the file name news.js, a true flag and the optional failure callback to
 * LoadAndValidateWithHandlingAsync, then returns its result.
 */
using Torrarex.Win10.Core.Errors;
using Torrarex.Win10.Core.Storage.Global;
using Torrarex.Win10.News.Model;
using System;
using System.Threading.Tasks;

namespace Torrarex.Win10.News.Services
{
    internal class NewsLoader : ValidatingLoader<NewsData>
    {
        protected override GlobalDataType DataType { get { return GlobalDataType.News; } }

        protected override int GroupId { get { return 101; } }

        public NewsLoader(IGlobalStorage globalStorage, ICoreExceptionHelper coreExceptionHelper) : base(globalStorage, coreExceptionHelper) { }

        public async Task<NewsData> Load(Action<CoreException> failedCallback = null)
        {
            return await LoadAndValidateWithHandlingAsync(GroupId, @"news.js", true, failedCallback);
        }

        protected override void Validate(NewsData data)
        {
            // The base checks run first; a null News member is then rejected through
            // ThrowException with no inner exception.
            base.Validate(data);

            if (data.News == null)
            {
                ThrowException("News content is invalid", null);
            }
        }
    }
}
