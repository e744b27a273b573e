/*
 * Serializable list of locations, named "Local" in its data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrarex.Win10.News.Model
{
    [DataContract(Name = "Local")]
    internal class Region
    {
        [DataMember]
        internal List<LocationData> Locals { get; set; }
    }
}
