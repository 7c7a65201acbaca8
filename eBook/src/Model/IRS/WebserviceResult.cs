/*
 * Carries a web service reply as a data contract: an exam ID, a numeric return code and a message.
 */
#region

using System.Runtime.Serialization;


#endregion

namespace eBook.Model.IRS
{
    [DataContract]
    public class WebserviceResult
    {
        [DataMember]
        public int ExamsID { get; set; }
        [DataMember]
        public int ReturnCode { get; set; }
        [DataMember]
        public string ReturnMsg { get; set; }

    }
}
