/*
 * Adds an end time and a page title to every record.
 */
using System;

using System.Runtime.Serialization;

namespace SilverlightLearningRecord.Utility
{
    public partial class BaseAction
    {
        public BaseAction()
        {
            // Starts at the construction time in UTC; UploadAnswer and SendNoAnswerRecord
            // overwrite it.
            this.result_endTime = DateTime.UtcNow;
        }
        [DataMember]
        public DateTime result_endTime { get; set; }

        [DataMember]
        public string page_title { get; set; }

    }
  
}
