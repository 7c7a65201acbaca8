/*
 * Describes a question with its answer options and its correct answers.
 * PublishQuestionCorrectAnswer builds it and sends it to "quizzes/publish". Its field names match
 * those of the answer record, so both describe a question the same way, and it adds the platform
 * that sent it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;
namespace SilverlightLearningRecord.Actions
{
    public class QuizPublishAction : BaseAction
    {
        [DataMember]
        public int object_interactionType { get; set; }

     
        /// <summary>
        /// The correct answers, alongside the options in object_source.
        /// </summary>
        [DataMember]
        public List<string> object_correctResponsePattern { get; set; }

        [DataMember]
        public List<string> object_source { get; set; }

        /// <summary>
        /// PublishQuestionCorrectAnswer sets this to the time of publishing.
        /// </summary>
        [DataMember]
        public new DateTime result_startTime { get; set; }

        [DataMember]
        public int result_actionTimes { get; set; }

        [DataMember]
        public string quiz_ID { get; set; }

        [DataMember]
        public DateTime? exam_startTime { get; set; }

        [DataMember]
        public DateTime? exam_endTime { get; set; }

        /// <summary>
        /// PublishQuestionCorrectAnswer fills this with the quiz id.
        /// </summary>
        [DataMember]
        public string question_ID { get; set; }

        [DataMember]
        public new int book_page { get; set; }

        [DataMember]
        public new string book_ID { get; set; }

        [DataMember]
        public string object_concepts { get; set; }

        [DataMember]
        public string instructor_name { get; set; }

        [DataMember]
        public int instructor_idType { get; set; }

        [DataMember]
        public int instructor_idValue { get; set; }

        [DataMember]
        public string parent_lectureID { get; set; }

        [DataMember]
        public string parent_lectureName { get; set; }

        [DataMember]
        public string parent_lectureDescription { get; set; }

        /// <summary>
        /// PublishQuestionCorrectAnswer always sets "PC".
        /// </summary>
        [DataMember]
        public string platform { get; set; }
    }
}
