/*
 * Contract for a section: identifier, type and descriptive strings, two initial rectangles and a
 * Scale point, XML loading and a ReScaling call.
 */
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;
using eBook.Utility;
namespace eBook.Model
{
    public interface ISection
    {
        string FormatterType { get; set; }

        string Identifier { get; set; }//id

        string TargetType { get; set; }

        Rect InitialBoundaryPoint { get; set; }

        Rect InitialTargetSize { get; set; }

        Point Scale { get; set; }

        string BackgroundImage { get; set; }

        string Name { get; set; }

        string Comment { get; set; }

        /// <summary>
        /// Unlike IMotherboard.ReScaling, this takes a text-section flag and X and Y offsets
        /// instead of a border width.
        /// </summary>
        void ReScaling(double w, double h, bool hasTextSection, double offsetX, double offsetY);

        void LoadXML(XElement el);
    }
}
