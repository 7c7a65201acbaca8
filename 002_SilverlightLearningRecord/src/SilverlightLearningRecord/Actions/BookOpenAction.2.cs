using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;
namespace SilverlightLearningRecord.Actions
{
    [DataContract]
    class BookOpenAction : BaseAction
    {
        /// <summary>
        /// No shown code assigns this field, so book records carry 0.
        /// </summary>
        [DataMember]
        public int object_interactionType;
    }

    [DataContract]
    class BookReadAction : BookOpenAction
    {
        [DataMember]
        public int result_readAction { get; set; }
    }
}
