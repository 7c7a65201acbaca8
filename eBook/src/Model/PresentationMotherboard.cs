/*
 * Fills a presentation motherboard from saved XML and reports when its media is ready.
 * LoadMotherboardSectionObjects walks the same MotherboardSectionObject list three times: once to
 * flag a text object that has content, once to decide whether images or video drive the load
 * notice, and once to build one section per known formatter type. Each built section is added to
 * Children and has Initial, LoadXML and DrawObject run on it. Image or video load events are then
 * relayed through ImageLoaded or VideoLoaded, and checkNeedScreenShot looks for photo objects
 * among the built children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

using System.Xml.Linq;
using eBook.Utility;


namespace eBook.Model
{
    public class PresentationMotherboard : DefaultMotherboard,IMotherboard
    {
        /// <summary>
        /// The slice type is stored before Initial runs; it is later passed to image, text and
        /// keyboard sections and decides whether keyboard objects are built at all.
        /// </summary>
        public PresentationMotherboard(string _sliceType)
        {
            _procedureSliceType = _sliceType;
            Initial();
        }

        /// <summary>
        /// This path does not assign _procedureSliceType itself, and Initial runs before LoadXML
        /// reads the element.
        /// </summary>
        public PresentationMotherboard(XElement el)
        {
            Initial();
            LoadXML(el);
        }

        private void Initial()
        {
            this.CanDrawOnMotherboard = true;   //指定為 true，PresentationMotherboard也可以畫筆
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls still leave one
        /// subscription per event, because removal matches an equal delegate built from the same
        /// method and target. MouseEnter is wired to OnMouseMove.
        /// </summary>
        public void Delegate()
        {
            MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(MouseLeftButton_Down);
            MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(MouseLeftButton_Down);

            MouseEnter -= new System.Windows.Input.MouseEventHandler(OnMouseMove);
            MouseEnter += new System.Windows.Input.MouseEventHandler(OnMouseMove);

            MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(OnMouseUp);
            MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(OnMouseUp);
        }
        public void LoadMotherboardSectionObjects(XElement xElement, int SliceIndex)
        {
            
            // Elements returns a lazy query, so each loop below re-reads the current child list.
            // If the MotherboardSectionObjectList element is missing, Element returns null and
            // this line throws.
            IEnumerable<XElement> 游標 = xElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject");

            foreach (XElement xe in 游標)
            {
                // A missing FormatterType or Rtf attribute makes Value throw here. This loop only
                // ever sets hasTextSection to true and never clears it.
                if (xe.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter")
                {
                    if(!string.IsNullOrEmpty(xe.Attribute("Rtf").Value))     hasTextSection = true;
                }
               
            }

            ISection _Section = null;
            // secType codes: "0" means no image or video, "1" means images but no video, "2" means
            // at least one video or flv. Video always wins: with Image then Video the value goes
            // 0, 1, 2, and with Video then Image it stays 2, because the image branch only
            // upgrades from "0".
            string secType = "0";
            foreach (XElement xe5 in 游標)
            {
                
                if (xe5.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter")
                {
                    if (secType == "0") secType = "1";
                }
                else if (xe5.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter" ||  xe5.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter")
                {
                    secType = "2";
                }
            }
            foreach (XElement xe in 游標)
            {
                // Every type follows the same order of adding to Children, then Initial, LoadXML
                // and DrawObject; a formatter type not listed here matches no case and creates
                // nothing.
                switch (xe.Attribute("FormatterType").Value)
                {
                    case "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter":   //ImageSectionObject

                        _Section = new PresentationImageSection(_procedureSliceType);
                        (_Section as PresentationImageSection).SliceIndex = SliceIndex;
                        // Images raise the motherboard's load notice and set hasVideo to false
                        // only when no video exists; when video is present, the image's
                        // ImageLoaded is not subscribed.
                        if (secType == "1")
                        {
                            hasVideo = false;
                            (_Section as ImageSection).ImageLoaded += new EventHandler(ImageLoadedEvent);
                        }

                        this.Children.Add(_Section as UIElement);
                        (_Section as PresentationImageSection).Initial();
                        (_Section as PresentationImageSection).LoadXML(xe);
                        (_Section as PresentationImageSection).DrawObject();
                        // Depending on Config.loadReleaseWhiteBoardObjectV2, the whiteboard is
                        // either read from the element now or the element is kept in
                        // thisWBxElement for a later load.
                        if(!eBook.Utility.Config.loadReleaseWhiteBoardObjectV2)       (_Section as PresentationImageSection).LoadWhiteboard(xe);
                        else
                        {
                            (_Section as PresentationImageSection).thisWBxElement = xe;
                        }
                        break;
                    case "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter": //TextSectionObject

                        _Section = new PresentationTextSection(_procedureSliceType);
                        this.Children.Add((UIElement)_Section as UIElement);
                        (_Section as PresentationTextSection).Initial();
                        (_Section as PresentationTextSection).LoadXML(xe);
                        (_Section as PresentationTextSection).DrawObject();
                        break;

                    case "Dorsatro.AddIns.Motherboard.LightableKeyboardSectionObjectFormatter":
                        // Keyboard objects are skipped on Frame, MouseDragDrop and Interactive
                        // slice types; in that case nothing is added and the loop moves on.
                        if (!(this._procedureSliceType == "eBook.Model.FrameProcedureSlice" || this._procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" || this._procedureSliceType == "eBook.Model.InteractiveProcedureSlice")) //Keyboard
                        {
                            _Section = new PresentationLightableKeyboardSection(_procedureSliceType);
                            this.Children.Add((UIElement)_Section as UIElement);
                            (_Section as PresentationLightableKeyboardSection).Initial();
                            (_Section as PresentationLightableKeyboardSection).LoadXML(xe);
                            (_Section as PresentationLightableKeyboardSection).DrawObject();
                            (_Section as PresentationLightableKeyboardSection).LoadWhiteboard(xe);
                        }
                        break;
                        

                    case "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter": //VideoSectionObject
                        _Section = new PresentationVideoSection();
                        // Because secType is "2" whenever any video or flv object exists, every
                        // video section built here subscribes; the Flv case below is handled the
                        // same way.
                        if (secType == "2")
                        {
                            hasVideo = true;
                            (_Section as VideoSection).VideoLoaded += new EventHandler(VideoLoadedEvent);
                        }
                        this.Children.Add((UIElement)_Section as UIElement);
                        (_Section as PresentationVideoSection).Initial();
                        (_Section as PresentationVideoSection).LoadXML(xe);
                        (_Section as PresentationVideoSection).DrawObject();
                        break;

                    case "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter": //FlvSectionObject
                        _Section = new PresentationVideoSection();
                        if (secType == "2")
                        {
                            hasVideo = true;
                            (_Section as VideoSection).VideoLoaded += new EventHandler(VideoLoadedEvent);
                        }
                        this.Children.Add((UIElement)_Section as UIElement);
                        (_Section as PresentationVideoSection).Initial();
                        (_Section as PresentationVideoSection).LoadXML(xe);
                        (_Section as PresentationVideoSection).DrawObject();
                        break;
                    case "Dorsatro.AddIns.Motherboard.FlashSectionObjectFormatter": //FlashSectionObject
                        _Section = new PresentationFlashSection();
                        this.Children.Add((UIElement)_Section as UIElement);
                        (_Section as PresentationFlashSection).Initial();
                        (_Section as PresentationFlashSection).LoadXML(xe);
                        (_Section as PresentationFlashSection).DrawObject();
                        break;
                }

            }

        }

        /// <summary>
        /// Relays the load with a null sender and EventArgs.Empty, so listeners cannot tell which
        /// section fired; the null check skips the call when nobody is subscribed.
        /// </summary>
        void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (ImageLoaded != null)
            {
                ImageLoaded(null, EventArgs.Empty);
            }
        }
        void VideoLoadedEvent(object sender, EventArgs e)
        {
            if (VideoLoaded != null)
            {
                VideoLoaded(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true if any direct child is a PhotoObject or any ImageSection has one as a
        /// direct child; deeper nesting is not searched, and an empty Children gives false.
        /// </summary>
        public bool checkNeedScreenShot()
        {
            foreach(UIElement ui in this.Children)
            {
                if(ui is ImageSection)
                {
                    ImageSection img = ui as ImageSection;
                    foreach(UIElement c in img.Children)
                    {
                        if (c is eBook.Model.ObjectV2.PhotoObject) return true;
                    }
                }
                if (ui is eBook.Model.ObjectV2.PhotoObject) return true;
            }

            return false;
        }

    }

    public abstract class IWhiteboardObjectXXX
    {
        
    }
}
