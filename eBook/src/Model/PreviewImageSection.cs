/*
 * Image section variant built either from a slice type, with drawing on the image turned off, or
 * from an XML element through LoadXML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.IO.IsolatedStorage;

namespace eBook.Model
{
    public class PreviewImageSection : ImageSection, ISection
    { 
        public PreviewImageSection(string _sliceType)
            : base()
        {
            _procedureSliceType = _sliceType;
            CanDrowOnImageSection = false;
        }
        public PreviewImageSection(XElement el)
        {
            LoadXML(el);
        }     
    }
}
