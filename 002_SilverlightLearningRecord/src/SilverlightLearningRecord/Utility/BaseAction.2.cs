using System;

using System.Runtime.Serialization;

namespace SilverlightLearningRecord.Utility
{
    [DataContract]
    public class BaseAction
    {
        /// <summary>
        /// Only this class's result_endTime is set here. Subclasses that hide it with their own
        /// property keep a default value until they assign it.
        /// </summary>
        public BaseAction()
        {
            this.result_endTime = DateTime.UtcNow;
        }
        [DataMember]
        public string actor_name { get; set; }

        [DataMember]
        public int actor_idType { get; set; }

        [DataMember]
        public string actor_idValue { get; set; }

        [DataMember]
        public Uri object_id { get; set; }

        [DataMember]
        public string object_name { get; set; }

        [DataMember]
        public int book_page { get; set; }

        [DataMember]
        public string book_ID { get; set; }

        [DataMember]
        public string page_ID { get; set; }

        [DataMember]
        public string object_description { get; set; }

        [DataMember]
        public DateTime result_startTime { get; set; }

        [DataMember]
        public DateTime result_endTime { get; set; }

        /// <summary>
        /// Not a DataMember, so it never appears in the JSON.
        /// </summary>
        public DateTime timestamp { get; set; }

        [DataMember]
        public int object_totalPages { get; set; }
        
    }
  
}
