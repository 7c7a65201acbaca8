using System;
using SilverlightLearningRecord.Utility;

namespace TinCan
{
    /// <summary>
    /// Logout record, shaped the same as Login.
    /// </summary>
    public class Logout:BaseAction
    {
        /// <summary>
        /// The "s" pattern carries no offset, so the time zone must be agreed on separately.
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
        /// Hides BaseAction.timestamp. The two values are stored independently.
        /// </summary>
        public DateTime timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }
    }
}
