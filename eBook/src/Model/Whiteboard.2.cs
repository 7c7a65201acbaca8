using System.Collections.Generic;

namespace eBook.Model
{
    /// <summary>
    /// 白板.
    /// </summary>
    public class Whiteboard
    {
        /// <summary>
        /// 紀錄物件的物件法:FormatterType.
        /// </summary>
        private string _FormatterType;

        /// <summary>
        /// 背景
        /// </summary>
        private string _BackgroundImage;

        /// <summary>
        /// 寫字板(白)用的物件列表 - 包含 previewbol 與 whiteboard
        /// </summary>
        private List<WhiteboardObjectBase> _WhiteboardObjectList;



        /// <summary>
        /// 紀錄物件的物件法:FormatterType.
        /// </summary>
        public string FormatterType
        {
            // This is a plain stored value with no check.
            get { return this._FormatterType; }
            set { this._FormatterType = value; }
        }

        /// <summary>
        /// 20120219 背景
        /// </summary>
        public string BackgroundImage
        {
            // The background is held as a string. How it is read is up to the caller.
            get { return this._BackgroundImage; }
            set { this._BackgroundImage = value; }
        }

        /// <summary>
        /// 寫字板(白)用的物件列表
        /// </summary>
        public List<WhiteboardObjectBase> WhiteboardObjectList
        {
            // The setter can replace the list with null. Only the constructor guarantees a list
            // exists.
            get { return this._WhiteboardObjectList; }
            set { this._WhiteboardObjectList = value; }
        }




        /// <summary>
        /// Constructor
        /// </summary>
        public Whiteboard()
        {
            // The list starts empty, so callers can add to it right away without a null check.
            this._WhiteboardObjectList = new List<WhiteboardObjectBase>();
        }
    }
}
