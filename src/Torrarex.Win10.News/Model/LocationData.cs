/*
 * Serializable pair of region and language attached to news entries.
 */
using System.Runtime.Serialization;

namespace Torrarex.Win10.News.Model
{
    [DataContract]
    internal class LocationData
    {
        [DataMember]
        public string Region { get; set; }

        [DataMember]
        public string Language { get; set; }
    }
}
