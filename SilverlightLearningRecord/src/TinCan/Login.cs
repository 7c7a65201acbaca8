using System;
using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;

namespace TinCan
{
    /// <summary>
    /// Login record: its result_time is serialized with BaseAction's members.
    /// </summary>
    [DataContract]
    public class Login:BaseAction
    {
        /// <summary>
        /// "s" is the sortable pattern yyyy-MM-ddTHH:mm:ss, which carries no time zone offset.
        /// </summary>
        const string ISODateTimeFormat = "s";
        DateTime _result_time;

        [DataMember]
        public DateTime result_time
        {
            get { return _result_time; }
            set { this._result_time = value; }
        }

        /// <summary>
        /// BaseAction.timestamp, the one that is serialized.
        /// </summary>
        public DateTime timestamp
        {
            get { return base.timestamp; }
            set { base.timestamp = value; }
        }
    }
}
