/*
 * Data-contract record for one numbered image of a session, holding the image as a string plus a
 * timestamp.
 */
using System;
using System.Runtime.Serialization;

namespace eBook.Model.IRS
{
    /// <summary>
    /// Only properties marked DataMember are serialized, so a new property needs the attribute to
    /// travel.
    /// </summary>
    [DataContract]
    public class SessionImage
    {
        [DataMember]
        public int SessionImageID { get; set; }

        [DataMember]
        public int SessionID { get; set; }

        [DataMember]
        public int ImageNumber { get; set; }

        [DataMember]
        public string ImageData { get; set; }

        [DataMember]
        public DateTime DataTime { get; set; }
    }
}
