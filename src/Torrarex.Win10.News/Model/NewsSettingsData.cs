/*
 * Serializable single news entry: identifier, date, message text, location, image address and
 * expiration date, with the dates kept as strings and not parsed here.
 */
using System.Runtime.Serialization;

namespace Torrarex.Win10.News.Model
{
    [DataContract]
    internal class NewsSettingsData
    {
        [DataMember]
        public string MessageId { get; set; }

        [DataMember]
        public string MessageDate { get; set; }

        [DataMember]
        public string MessageBlock { get; set; }

        [DataMember]
        public LocationData Location { get; set; }

        [DataMember]
        public string ImageUrl { get; set; }

        [DataMember]
        public string ExpirationDate { get; set; }
    }
}
