/*
 * Record of a book being assigned, adding the assigned page, subject, start time, instructor
 * identity, parent lecture details and attachments to the actor, object and timestamp members
 * inherited from BaseAction. Each member is a plain field behind a pass-through property; nothing
 * is validated or derived, so values are serialized as callers set them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LearningRecord.Actions;
using SilverlightLearningRecord.Utility;

namespace SilverlightLearningRecord.Actions
{
    [DataContract]
    public class BookAssignAction : BaseAction
    {
        #region Fileds
        int _object_page;
        string _object_subject;
        /// <summary>
        /// Defaults to DateTime.MinValue if never set, and the serializer writes that value rather
        /// than leaving it out.
        /// </summary>
        DateTime _result_startTime;
        string _instructor_name;
        /// <summary>
        /// Integer kind of the instructor id, 0 unless set; it is stored apart from
        /// instructor_idValue with no check that the two agree.
        /// </summary>
        int _instructor_idType;
        string _instructor_idValue;
        string _parent_lectureID;
        string _parent_lectureName;
        string _parent_lectureDescription;

        /// <summary>
        /// Unlike the other members, attachments is a public field marked as a data member, so
        /// callers can read, replace or null the list directly; it stays null until assigned.
        /// </summary>
        [DataMember]
        public List<Attachment> attachments;
        #endregion

        #region Properties
        [DataMember]
        public int object_page
        {
            get { return this._object_page; }
            set { this._object_page = value; }
        }

        [DataMember]
        public string object_subject
        {
            get { return this._object_subject; }
            set { this._object_subject = value; }
        }

        [DataMember]
        public DateTime result_startTime
        {
            get { return this._result_startTime; }
            set { this._result_startTime = value; }
        }

        [DataMember]
        public string instructor_name
        {
            get { return this._instructor_name; }
            set { this._instructor_name = value; }
        }

        [DataMember]
        public int instructor_idType
        {
            get { return this._instructor_idType; }
            set { this._instructor_idType = value; }
        }

        [DataMember]
        public string instructor_idValue
        {
            get { return this._instructor_idValue; }
            set { this._instructor_idValue = value; }
        }

        [DataMember]
        public string parent_lectureID
        {
            get { return this._parent_lectureID; }
            set { this._parent_lectureID = value; }
        }

        [DataMember]
        public string parent_lectureName
        {
            get { return this._parent_lectureName; }
            set { this._parent_lectureName = value; }
        }

        [DataMember]
        public string parent_lectureDescription
        {
            get { return this._parent_lectureDescription; }
            set { this._parent_lectureDescription = value; }
        }
        #endregion
    }
}
