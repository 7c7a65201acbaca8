using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace eBook.Model.ObjectV2
{
    /// <summary>
    /// A web-search note that a reader left on a page (formatter
    /// Dorsatro.AddIns.Whiteboard.WebSearchObjectFormatter): loaded with the page's notes, shown
    /// as a framed area at its place and size, and saved back with the notes. What the note holds
    /// beyond the attributes every whiteboard object has is kept as it was loaded and written back
    /// unchanged.
    /// </summary>
    public class WebSearchObjectV2 : WhiteboardObjectBaseV2, ISaveable
    {
        /// <summary>
        /// The attributes SaveObjectBaseInfo writes for every object.
        /// </summary>
        private static readonly string[] commonAttributes =
        {
            "FormatterType", "Identifier", "BackColor", "BoundaryPoint.Bounds.Location.X",
            "BoundaryPoint.Bounds.Location.Y", "BoundaryPoint.Bounds.Size.Width",
            "BoundaryPoint.Bounds.Size.Height", "ForeColor", "InitialTargetSize.Width",
            "InitialTargetSize.Height", "Name", "PixelSize", "Scale.X", "Scale.Y", "IsSelected",
            "LayerIndex", "OrderIndex", "Visible", "Visibility", "Opacity", "SheetOwner", "isOverPage"
        };

        private Border frame;

        private List<XAttribute> searchAttributes = new List<XAttribute>();

        public WebSearchObjectV2()
        {
            this._FormatterType = "Dorsatro.AddIns.Whiteboard.WebSearchObjectFormatter";
            this._Identifier = Guid.NewGuid().ToString();
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            searchAttributes = el.Attributes()
                                 .Where(a => !commonAttributes.Contains(a.Name.LocalName))
                                 .Select(a => new XAttribute(a))
                                 .ToList();
        }

        /// <summary>
        /// The frame takes the loaded bounds, and the object is placed and sized to them.
        /// </summary>
        public override void DrawObject()
        {
            frame = new Border();
            frame.BorderBrush = new SolidColorBrush(Colors.Gray);
            frame.BorderThickness = new Thickness(1);
            frame.Width = _BoundaryPoint.Width;
            frame.Height = _BoundaryPoint.Height;

            this.OBJ_W = _BoundaryPoint.Width;
            this.OBJ_H = _BoundaryPoint.Height;
            this.OBJ_X = _BoundaryPoint.X;
            this.OBJ_Y = _BoundaryPoint.Y;

            this.Children.Add(frame);
        }

        public XElement SaveObject()
        {
            XElement root = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(root);
            foreach (XAttribute attribute in searchAttributes)
            {
                root.Add(new XAttribute(attribute));
            }
            return root;
        }
    }
}
