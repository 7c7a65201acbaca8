/*
 * Plain data holder for a whiteboard: a formatter type name, a background image string and the
 * list of whiteboard objects on it.
 */
using System.Collections.Generic;

namespace eBook.Model
{
    public class Whiteboard
    {
        private string _FormatterType;
        public string FormatterType
        {
            get
            {
                return _FormatterType;
            }
            set
            {
                this._FormatterType = value;
            }
        }

        private string _BackgroundImage;
        public string BackgroundImage
        {
            get
            {
                return _BackgroundImage;
            }
            set
            {
                this._BackgroundImage = value;
            }
        }

        private List<WhiteboardObjectBase> _WhiteboardObjectList;
        public List<WhiteboardObjectBase> WhiteboardObjectList
        {
            get
            {
                return _WhiteboardObjectList;
            }
            set
            {
                this._WhiteboardObjectList = value;
            }
        }

        /// <summary>
        /// Every new instance starts with an empty object list, so callers can add to it at once;
        /// the setter can still replace it with any list, including null.
        /// </summary>
        public Whiteboard()
        {
            this._WhiteboardObjectList = new List<WhiteboardObjectBase>();
        }
    }
}
