/*
 * Describes a board that is loaded from XML, drawn and resized. Implementers expose text metadata
 * such as formatter type, type, background and thumbnail images, name and comment. They also
 * expose a Bounds rectangle and a separate original width and height. Loading takes one XElement
 * for the board itself and another for its section objects.
 */
using System;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows;

namespace eBook.Model
{
    public interface IMotherboard
    {
        string FormatterType
        {
            get;
            set;
        }

        string Type
        {
            get;
            set;
        }

        string BackgroundImage
        {
            get;
            set;
        }

        string ThumbnailImage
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

        Rect Bounds
        {
            get;
            set;
        }

        void LoadXML(XElement el);
        void DrawObject();
        void LoadMotherboardSectionObjects(XElement element);
        void ReScaling(double w, double h, double borderWidth);
        double OriginMotherboardWidth { get; set; }
        double OriginMotherboardHeight { get; set; }

    }
}
