using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using ImageTools;
using ImageTools.IO.Gif;


namespace eBook.Model
{
    /// <summary>
    /// 預覽圖片類別
    /// </summary>
    public class PreviewImageSection : ImageSection, ISection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_sliceType">Slice type of the procedure</param>
        public PreviewImageSection(string _sliceType)
        {
            // Drawing on the image is turned off for previews; this constructor sets only the
            // slice type and that flag.
            _procedureSliceType = _sliceType;
            CanDrowOnImageSection = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="el">XElement el of data model of eBook.Model.PreviewImageSection</param>
        public PreviewImageSection(XElement el)
        {
            // Sets neither the slice type nor the drawing flag itself and relies on LoadXML for
            // all state.
            LoadXML(el);
        }
    }
}
