/*
 * Logout record with the same members as Login: a result time added to the BaseAction members, and
 * a timestamp that forwards to the base one.
 */
using System;
using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;

namespace TinCan
{
    [DataContract]
    public class Logout:BaseAction
    {
        const string ISODateTimeFormat = "s";
        /// <summary>
        /// DateTime.MinValue until set.
        /// </summary>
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
