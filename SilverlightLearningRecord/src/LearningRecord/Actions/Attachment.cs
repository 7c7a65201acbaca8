/*
 * Holds the descriptive fields of one attachment: usage type, display text, description, content
 * type, length, SHA-2 hash text and file location, each exposed as a data member property. The
 * class derives from JsonObject, but these properties keep their values in private fields, so
 * setting them adds no keys to the inherited dictionary.
 */
using System;
using System.Runtime.Serialization;
using System.Json;


namespace LearningRecord.Actions
{
    [DataContract]
    public class Attachment:JsonObject
    {
        private Uri _usageType;
        private string _display;
        private string _description;
        private string _contentType;
        /// <summary>
        /// Defaults to 0 when unassigned, which reads the same as an empty file; as an int it
        /// cannot hold a size above int.MaxValue.
        /// </summary>
        private int _length;
        private string _sha2;
        private Uri _fileUrl;

        [DataMember]
        public Uri usageType
        {
            get { return _usageType; }
            set { this._usageType = value; }
        }

        [DataMember]
        public string display
        {
            get { return _display; }
            set { this._display = value; }
        }

        [DataMember]
        public string description
        {
            get { return _description; }
            set { this._description = value; }
        }

        [DataMember]
        public string contentType
        {
            get { return _contentType; }
            set { this._contentType = value; }
        }
        [DataMember]
        public int length
        {
            get { return _length; }
            set { this._length = value; }
        }

        [DataMember]
        public string sha2
        {
            get { return _sha2; }
            set { this._sha2 = value; }
        }

        [DataMember]
        public Uri fileUrl
        {
            get { return _fileUrl; }
            set { this._fileUrl = value; }
        }
    }
}
