/*
 * Adds a serialized interaction type to BookOpenAction and marks BookReadAction as a data
 * contract.
 */
using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;
namespace SilverlightLearningRecord.Actions
{
    partial class BookOpenAction
    {
        [DataMember]
        public int object_interactionType;
    }

    [DataContract]
    partial class BookReadAction
    {
    }
}
