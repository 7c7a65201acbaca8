/*
 * Builds an e-book object's descriptor from one XML element, reading its name, formatter type,
 * identifier, layer index, authored bounds, initial target size, file path and alpha from
 * attributes. A missing attribute falls back to an empty string, zero or an alpha of 1, and
 * numbers are parsed with PlayFunction.CurrentCultureInfo. FittedBound and InitialBoundtoFit stay
 * all-zero rects until SetFitSize is called.
 */
using System;
using System.Xml.Linq;
using System.Windows;

namespace eBook.Model
{
    public class BasiceBookObjectBaseStruct
    {
        private String name;
        private String formatterType;
        private String identifier;
        private String layerIndex;
        private Rect originalbound;
        private Rect fittedbound;
        private Rect initialBound;
        private Rect initialBoundtoFit;

        /// <summary>
        /// Stays 1 unless the element carries an Alpha attribute; being a public field, callers can
        /// also overwrite it later.
        /// </summary>
        public double Alpha = 1;
        private String pathFileName = "";

        public BasiceBookObjectBaseStruct(XElement xml)
        {
            name = xml.Attribute("Name") == null ? "" : xml.Attribute("Name").Value;
            formatterType = xml.Attribute("FormatterType") == null ? "" : xml.Attribute("FormatterType").Value;
            identifier = xml.Attribute("Identifier") == null ? "" : xml.Attribute("Identifier").Value;
            layerIndex = xml.Attribute("LayerIndex") == null ? "" : xml.Attribute("LayerIndex").Value;
            // A present but unparseable value makes double.Parse throw, and a negative width or
            // height makes the Rect setter throw, so the constructor fails instead of defaulting.
            originalbound.X = double.Parse(xml.Attribute("BoundaryPoint.Bounds.Location.X") == null ? "0" : xml.Attribute("BoundaryPoint.Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);
            originalbound.Y = double.Parse(xml.Attribute("BoundaryPoint.Bounds.Location.Y") == null ? "0" : xml.Attribute("BoundaryPoint.Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);
            originalbound.Width = double.Parse(xml.Attribute("BoundaryPoint.Bounds.Size.Width") == null ? "0" : xml.Attribute("BoundaryPoint.Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);
            originalbound.Height = double.Parse(xml.Attribute("BoundaryPoint.Bounds.Size.Height") == null ? "0" : xml.Attribute("BoundaryPoint.Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);

            // Only the size of initialBound is read; its X and Y remain 0, and this size is the
            // reference SetFitSize scales against.
            initialBound.Width = double.Parse(xml.Attribute("InitialTargetSize.Width") == null ? "0" : xml.Attribute("InitialTargetSize.Width").Value, PlayFunction.CurrentCultureInfo);
            initialBound.Height = double.Parse(xml.Attribute("InitialTargetSize.Height") == null ? "0" : xml.Attribute("InitialTargetSize.Height").Value, PlayFunction.CurrentCultureInfo);
            // XFileName takes precedence over PathFileName; with neither present the path is
            // String.Empty.
            pathFileName = xml.Attribute("XFileName") == null ?(xml.Attribute("PathFileName") == null ?String.Empty :  xml.Attribute("PathFileName").Value) : xml.Attribute("XFileName").Value;
            if (xml.Attribute("Alpha") != null)
            {
                Alpha = double.Parse(xml.Attribute("Alpha").Value, PlayFunction.CurrentCultureInfo);
            }
             
        }
        public String PathFileName
        {
            get
            {
                return pathFileName;
            }
        }
        public String FormatterType { 
            get {

                return formatterType;
            }
        }
        public String Name
        {
            get
            {
                return name;
            }
        }
        public String Identifier
        {
            get
            {
                return identifier;
            }
        }
        public String LayerIndex
        {
            get
            {
                return layerIndex;
            }
        }
        public Rect OriginalBound
        {
            get
            {
                return originalbound;
            }
        }
        public Rect FittedBound
        {
          get
          {
              return fittedbound;
          }
        }

        public Rect InitialBound { get { return initialBound; } }
        public Rect InitialBoundtoFit { get { return  initialBoundtoFit; } }

        /// <summary>
        /// Scales the original bound per axis by the ratio of the new fit size to the initial
        /// target size. For example, with an initial size of 1000x800, a fit size of 500x400 and an
        /// original bound of (100,200,300,40), both scales are 0.5 and the fitted bound is
        /// (50,100,150,20).
        /// </summary>
        internal void SetFitSize(double w,double h)
        {
            initialBoundtoFit.Width = w;
            initialBoundtoFit.Height = h;

            // A zero initial dimension gives a scale of 0 rather than dividing by zero, so the
            // fitted bound collapses to 0 on that axis.
            double scaleX = initialBound.Width == 0 ? 0 : initialBoundtoFit.Width / initialBound.Width;
            double scaleY = initialBound.Height == 0 ? 0 : initialBoundtoFit.Height / initialBound.Height;

            fittedbound = new Rect(originalbound.X * scaleX, originalbound.Y * scaleY, originalbound.Width * scaleX, originalbound.Height * scaleY);
        }

    }
}
