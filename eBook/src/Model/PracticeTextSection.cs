/*
 * Text section variant that stores the given slice type and exposes the base Name through its
 * explicit ISection.Name implementation.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace eBook.Model
{
    public class PracticeTextSection : TextSection, ISection
    {
        public PracticeTextSection()
        {
        }

        public PracticeTextSection(String _sliceType)
        {
            _procedureSliceType = _sliceType;
        }

        public PracticeTextSection(XElement el)
        {

        }


        string ISection.Name
        {
            set { base.Name = value; }
            get { return base.Name; }
        }
    }
}
