/*
 * Text section for previews that can record the procedure slice type. Its ISection.Name forwards
 * to the base Name, so reading through the interface or the class gives the same value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Resources;
using Dorsatro.AddIns.Motherboard;

namespace eBook.Model
{
    public class PreviewTextSection : TextSection, ISection
    {
        public PreviewTextSection(string _sliceType)
            : base()
        {
            _procedureSliceType = _sliceType;
        }
        public PreviewTextSection(XElement el)
        {

        }

        /// <summary>
        /// Explicit interface implementation: callers holding an ISection reach the base Name
        /// through this.
        /// </summary>
        string ISection.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
    }
}
