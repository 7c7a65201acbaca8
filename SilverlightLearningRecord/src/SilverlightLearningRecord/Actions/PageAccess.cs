/*
 * Record of a page visit, adding the visit time, an integer stay time and the previous page to the
 * actor, object and timestamp members inherited from BaseAction.
 */
using System;
using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;

namespace SilverlightLearningRecord.Actions
{
    [DataContract]
    public class PageAccess:BaseAction
    {
        #region Fileds
        DateTime _result_time;
        int _result_stayTime;
        string _result_prePage;
        #endregion

        #region Properties
        [DataMember]
        public DateTime result_time
        {
            get { return this._result_time; }
            set { this._result_time = value; }
        }

        [DataMember]
        public int result_stayTime
        {
            get { return this._result_stayTime; }
            set { this._result_stayTime = value; }
        }

        [DataMember]
        public string result_prePage
        {
            get { return this._result_prePage; }
            set { this._result_prePage = value; }
        }

        /// <summary>
        /// BaseAction.timestamp, the one that is serialized.
        /// </summary>
        public DateTime timestamp
        {
            // The property hides rather than overrides the base one, so code holding a BaseAction
            // reference bypasses it; both paths still reach the same stored field.
            get { return base.timestamp; }
            set { base.timestamp = value; }
        }
        #endregion
    }
}
