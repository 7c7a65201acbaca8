using System;
using SilverlightLearningRecord.Utility;

namespace TinCan
{
    /// <summary>
    /// Login record. None of its own members are marked DataMember.
    /// </summary>
    public class Login:BaseAction
    {
        /// <summary>
        /// "s" is the sortable pattern yyyy-MM-ddTHH:mm:ss, which carries no time zone offset.
        /// </summary>
        const string ISODateTimeFormat = "s";
        DateTime _result_time;
        DateTime _timestamp;

        public DateTime result_time
        {
            get { return _result_time; }
            set { this._result_time = value; }
        }

        /// <summary>
        /// Hides BaseAction.timestamp with a separate field. Code holding a BaseAction reference
        /// reads the base value instead.
        /// </summary>
        public DateTime timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }
    }
}
