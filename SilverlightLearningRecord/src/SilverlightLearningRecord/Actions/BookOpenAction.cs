/*
 * Record of a book being opened, adding book, page and concept identifiers, the page count, start
 * time, instructor identity, parent lecture details and attachments to the actor, object and
 * timestamp members from BaseAction. The class is partial, and every property simply reads or
 * writes its backing field, so no value is checked or derived here. Unlike BookAssignAction, the
 * attachment list sits behind a property rather than a public field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LearningRecord.Actions;
using SilverlightLearningRecord.Utility;

namespace SilverlightLearningRecord.Actions
{
    [DataContract]
    public partial class BookOpenAction : BaseAction
    {
        #region Fileds
        /// <summary>
        /// The page number opened; nothing ties it to object_totalPages, so a page of 0 or one past
        /// the total is stored as given.
        /// </summary>
        int _book_page;
        string _object_subject;
        /// <summary>
        /// Left at DateTime.MinValue when not assigned; the serializer writes that value rather
        /// than leaving it out.
        /// </summary>
        DateTime _result_startTime;
        string _book_ID;
        string _page_ID;
        string _object_concepts;
        /// <summary>
        /// Defaults to 0 if never assigned.
        /// </summary>
        int _object_totalPages;
        string _instructor_name;
        /// <summary>
        /// Integer kind of the instructor id, 0 unless set; it is stored apart from
        /// instructor_idValue with no consistency check.
        /// </summary>
        int _instructor_idType;
        string _instructor_idValue;
        string _parent_lectureID;
        string _parent_lectureName;
        string _parent_lectureDescription;
        /// <summary>
        /// Null until a list is assigned; the property hands out this same list, so additions made
        /// through the getter change this record.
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
            set { this._object_subject = value  ; }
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
