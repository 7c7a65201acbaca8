/*
 * Carries a quiz answer or an exam result as a data contract that LearningRecoder serializes to
 * JSON and sends to "quizzes/answer" or "exams/finish". A question's record is created when the
 * question starts and is completed with the response, tries and end time when it is sent. An exam
 * record fills only the exam times, score and success fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SilverlightLearningRecord.Actions
{
    [DataContract]
    public class QuizAnswerAction : Utility.BaseAction
    {
        [DataMember]
        public int object_interactionType { get; set; }

        [DataMember]
        public List<string> object_correctResponsePattern { get; set; }

        [DataMember]
        public List<string> object_source { get; set; }

        /// <summary>
        /// Set to the start of a question by StartQuiz and SendNoAnswerRecord; ExamFinish leaves it
        /// at its default.
        /// </summary>
        [DataMember]
        public new DateTime result_startTime { get; set; }

        /// <summary>
        /// QuizAttemptEnd stores the number of wrong tries here.
        /// </summary>
        [DataMember]
        public int result_actionTimes { get; set; }

        [DataMember]
        public string quiz_ID { get; set; }

        [DataMember]
        public DateTime? exam_startTime { get; set; }

        [DataMember]
        public DateTime? exam_endTime { get; set; }

        /// <summary>
        /// True when there were zero wrong tries, or for an exam when no error group is left.
        /// </summary>
        [DataMember]
        public bool success { get; set; }

        /// <summary>
        /// Holds the answer given to UploadAnswer, or an empty string from SendNoAnswerRecord.
        /// </summary>
        [DataMember]
        public string user_response { get; set; }

        /// <summary>
        /// ExamFinish truncates the score, so 87.9 is sent as 87.
        /// </summary>
        [DataMember]
        public int scoreRaw { get; set; }

        [DataMember]
        public int scoreMin { get; set; }

        [DataMember]
        public int scoreMax { get; set; }

        /// <summary>
        /// Every shown builder sets this to the same value as quiz_ID.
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
        public int object_quizType { get; set; }

        [DataMember]
        public string instructor_name { get; set; }

        [DataMember]
        public int instructor_idType { get; set; }

        [DataMember]
        public string instructor_idValue { get; set; }

        [DataMember]
        public string parent_lectureID { get; set; }

        [DataMember]
        public string parent_lectureName { get; set; }

        [DataMember]
        public string parent_lectureDescription { get; set; }
    }
}
