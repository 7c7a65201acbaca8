/*
 * Record of reading within a book, carrying the same members as BookOpenAction plus an integer
 * result_readAction, on top of the actor, object and timestamp members from BaseAction. Each
 * property passes straight through to its backing field, so no range, null or consistency checks
 * happen here. The class is declared partial.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SilverlightLearningRecord.Utility;
using LearningRecord.Actions;

namespace SilverlightLearningRecord.Actions
{
    public partial class BookReadAction:BaseAction
        {
        #region Fileds
        /// <summary>
        /// Page being read; it is stored independently of object_totalPages, so nothing keeps it
        /// within 1 to the total.
        /// </summary>
        int _book_page;
        string _object_subject;
        /// <summary>
        /// Stays DateTime.MinValue unless assigned, so an unset start time shows only as that
        /// value.
        /// </summary>
        DateTime _result_startTime;
        string _book_ID;
        string _page_ID;
        string _object_concepts;
        int _object_totalPages;
        /// <summary>
        /// Integer code for the kind of read; the values it may take are not restricted here, and
        /// it is 0 until assigned.
        /// </summary>
        int _result_readAction;
        string _instructor_name;
        int _instructor_idType;
        string _instructor_idValue;
        /// <summary>
        /// Lecture id, name and description are three independent strings; setting one does not
        /// fill or clear the others.
        /// </summary>
        string _parent_lectureID;
        string _parent_lectureName;
        string _parent_lectureDescription;
        /// <summary>
        /// Null until a list is assigned; the getter returns this same reference, so callers that
        /// add to it change the record in place.
        /// </summary>
        List<Attachment> _attachments;
        #endregion

        #region Properties
        [DataMember]
        public int book_page
        {
            get { return this._book_page; }
            set { this._book_page = value; }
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
        public string book_ID
        {
            get { return this._book_ID; }
            set { this._book_ID = value; }
        }

        [DataMember]
        public string page_ID
        {
            get { return this._page_ID; }
            set { this._page_ID = value; }
        }

        [DataMember]
        public string object_concepts
        {
            get { return this._object_concepts; }
            set { this._object_concepts = value; }
        }

        [DataMember]
        public int object_totalPages
        {
            get { return this._object_totalPages; }
            set { this._object_totalPages = value; }
        }

        [DataMember]
        public int result_readAction
        {
            get { return this._result_readAction; }
            set { this._result_readAction = value; }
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

        [DataMember]
        public List<Attachment> attachments
        {
            get { return this._attachments; }
            set { this._attachments = value; }
        }

        #endregion
    }
}
