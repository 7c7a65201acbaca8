/*
 * Holds one note record whose seven properties map to XML attributes of a Note element, so
 * XmlSerializer can read and write each note as a single element that has attributes only.
 */
using System.Xml.Serialization;

namespace eBook.Control.NoteList
{
    /// <summary>
    /// Serialized as an element named Note. Each property below becomes an attribute, and a string
    /// property that is null is left out rather than written empty.
    /// </summary>
    [XmlRootAttribute(ElementName = "Note")]
    public class Note
    {
        #region Properties

        string bookName;
        [XmlAttributeAttribute("title")]
        public string Title
        {
            get { return bookName; }
            set { bookName = value; }
        }
        
        string bookPath;
        [XmlAttributeAttribute("path")]
        public string Path
        {
            get { return bookPath; }
            set { bookPath = value; }
        }

        string bookNoteDate;
        [XmlAttributeAttribute("date")]
        public string Date
        {
            get { return bookNoteDate; }
            set { bookNoteDate = value; }
        }

        string bookNoteAuthor;
        [XmlAttributeAttribute("author")]
        public string Author
        {
            get { return bookNoteAuthor; }
            set { bookNoteAuthor = value; }
        }

        string noteDevice;
        [XmlAttributeAttribute("device")]
        public string Device
        {
            get { return noteDevice; }
            set { noteDevice = value; }
        }

        /// <summary>
        /// Read and written as a decimal integer. Attribute text that is not a valid integer makes
        /// deserialization fail.
        /// </summary>
        int bookNotesID;
        [XmlAttributeAttribute("bookNotesID")]
        public int BookNotesId
        {
            get { return bookNotesID; }
            set { bookNotesID = value; }
        }

        /// <summary>
        /// Defaults to false when the attribute is absent. The XML text must be true, false, 1 or
        /// 0.
        /// </summary>
        bool deleteChoice;
        [XmlAttributeAttribute("deleteChoice")]
        public bool DeleteChoice
        {
            get { return deleteChoice; }
            set { deleteChoice = value; }
        }

        #endregion

    }
}
