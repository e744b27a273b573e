using System;
using Torrarex.Win10.Utils.CoreError;

namespace Torrarex.Win10.News.ViewModel
{
    /// <summary>
    /// View model of the news page, as the news service drives it
    /// </summary>
    public interface INewsControlViewModel
    {
        bool IsExistNews { get; }

        /// <summary>
        /// Reads the first shown item, so check IsExistNews first.
        /// </summary>
        bool IsExpiredNews { get; }

        /// <summary>
        /// Also stores the item's id, so each call changes what the next call returns.
        /// </summary>
        bool IsNewMessage();

        void Initialize();

        void InitializeError(CoreError internalError, String message);

        void Destroy();
    }
}
