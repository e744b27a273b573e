/*
 * Serializable root of news content: the list of entries the service loads.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torrarex.Win10.Core.Utils;

namespace Torrarex.Win10.News.Model
{
    [DataContract]
    internal class NewsData
    {
        [DataMember]
        [MustBe]
        public List<NewsSettingsData> News { get; set; }
    }
}
