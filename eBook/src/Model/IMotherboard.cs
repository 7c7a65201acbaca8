/*
 * Contract for a motherboard: descriptive string properties and Bounds, XML loading through
 * LoadXML and LoadMotherboardSectionObjects (the latter taking a slice index), drawing, rescaling,
 * a screenshot check and access to its UIElementCollection children. OriginMotherboardWidth and
 * OriginMotherboardHeight hold a base size kept alongside the ReScaling inputs.
 */
using System.Xml.Linq;
using eBook.Model;
using System.Windows;
using System.Windows.Controls;
using eBook.Model.Object;

namespace eBook.Model
{
    public interface IMotherboard
    {
        string FormatterType { get; set; }

        string Type { get; set; }

        string BackgroundImage { get; set; }

        string ThumbnailImage { get; set; }

        string Name { get; set; }

        string Comment { get; set; }

        Rect Bounds { get; set; }

        void LoadXML(XElement el);

        void DrawObject();

        void LoadMotherboardSectionObjects(XElement element, int SliceIndex);

        void ReScaling(double w, double h, double borderWidth);

        double OriginMotherboardWidth { get; set; }

        double OriginMotherboardHeight { get; set; }

        UIElementCollection Children { get; }

        bool checkNeedScreenShot();
    }
}
