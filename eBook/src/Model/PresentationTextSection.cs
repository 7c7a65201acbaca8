/*
 * TextSection subtype that also implements ISection; one constructor stores the procedure slice
 * type, while the XElement constructor sets nothing.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace eBook.Model
{
        public class PresentationTextSection : TextSection, ISection
        {
            public PresentationTextSection(string _sliceType)
                : base()
            {
                base._procedureSliceType = _sliceType;
            }
            public PresentationTextSection(XElement el)
            {

            }

            /// <summary>
            /// The explicit ISection.Name reads and writes the base Name.
            /// </summary>
            string ISection.Name
            {
                get { return base.Name; }
                set { base.Name = value; }
            }

        }
}
