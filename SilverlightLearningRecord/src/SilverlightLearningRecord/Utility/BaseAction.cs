/*
 * Base data contract shared by the recorded actions, holding the actor's name and id pair, the
 * object's URI, name and description, and a timestamp. Derived classes add their own data members
 * on top of these. Every property is a pass-through to its field with no checks.
 */
using System;
using System.Runtime.Serialization;


namespace SilverlightLearningRecord.Utility
{
    [DataContract]
    public partial class BaseAction
    {
        #region Fields
        string _actor_name;
        /// <summary>
        /// 0 until assigned; it is stored apart from actor_idValue, and nothing here checks that
        /// the two agree.
        /// </summary>
        int _actor_idType;
        string _actor_idValue;
        /// <summary>
        /// Null unless assigned; being a Uri, it only takes values that were already parsed as a
        /// URI.
        /// </summary>
        Uri _object_id;
        string _object_name;
        string _object_description;
        /// <summary>
        /// Stays DateTime.MinValue unless it is assigned. Some derived classes declare their own
        /// timestamp, which reads and writes this one.
        /// </summary>
        DateTime _timestamp;
        #endregion

        [DataMember]
        public string actor_name
        {
            get { return this._actor_name; }
            set { this._actor_name = value; }
        }

        [DataMember]
        public int actor_idType
        {
            get { return _actor_idType; }
            set { this._actor_idType = value; }
        }

        [DataMember]
        public string actor_idValue
        {
            get { return this._actor_idValue; }
            set { this._actor_idValue = value; }
        }

        [DataMember]
        public Uri object_id
        {
            get { return this._object_id; }
            set { this._object_id = value; }
        }

        [DataMember]
        public string object_name
        {
            get { return _object_name; }
            set { this._object_name = value; }
        }
        [DataMember]
        public string object_description
        {
            get { return _object_description; }
            set { this._object_description = value; }
        }

        [DataMember]
        public DateTime timestamp
        {
            get { return this._timestamp; }
            set { this._timestamp = value; }
        }
    }
}
