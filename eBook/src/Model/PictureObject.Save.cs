/*
 * Turns a picture into a "WhiteboardObject" element: the shared base attributes, a fixed rectangle
 * shape style, the file-name tag, and the current image encoded as Base64.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using eBook.Utility;
using System.Windows.Media.Imaging;
using SLMitsuControls;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
using Microsoft.Expression.Interactivity.Layout;

namespace eBook.Model
{
    public partial class PictureObject : WhiteboardObjectBase, ISaveable, IDeleteable
    {
        #region ISaveable 成員
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            this.SaveObjectBaseInfo(el);

            // 設定呈現類型
            if (String.IsNullOrEmpty(this._xFileName))
                this._xFileName = "Base64String";        // 預設參數

            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            el.Add(new XAttribute("XFileName", this._xFileName));

            // The source is copied into a WriteableBitmap before encoding. The result is also
            // cached in _base64String.
            WriteableBitmap bitmap = new WriteableBitmap(this.obj.Source as BitmapSource);
            _base64String = PlayFunction.GetBase64Image(bitmap);

            el.Add(new XAttribute("Image", _base64String));

            return el;
        }

        #endregion

    }
}
