/*
 * Describes a section that is loaded from an XElement. It carries an identifier, formatter and
 * target type, an initial boundary and target size as Rects, a Point scale, and image, name and
 * comment text. ReScaling takes a new width and height, whether a text section exists, and x and y
 * offsets.
 */
using System.Xml.Linq;
using System.Windows;

namespace eBook.Model
{
    public interface ISection
    {
        string FormatterType
        { 
            get; 
            set; 
        }

        string Identifier
        {
            get;
            set;
        }

        string TargetType
        {
            get;
            set;
        }

        Rect InitialBoundaryPoint
        {
            get;
            set;
        }

        Rect InitialTargetSize
        {
            get;
            set;
        }

        Point Scale
        {
            get;
            set;
        }

        string BackgroundImage
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string Comment
        {
            get;
            set;
        }

        void ReScaling(double w, double h, bool hasTextSection, double offsetX, double offsetY);
        void LoadXML(XElement el);

    }
}
