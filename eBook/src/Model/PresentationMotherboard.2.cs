/*
 * Builds a drawable presentation canvas from an XML description of its sections.
 * LoadMotherboardSectionObjects makes three passes over the same section elements. The first
 * records whether any text section has content. The second sorts the page as having no media,
 * images or video. The third creates each section and adds it as a child canvas. That sorting
 * decides which sections forward their load-complete event through the inherited ImageLoaded or
 * VideoLoaded event. Images report only when the page has no video.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Linq;

using Dorsatro.AddIns;
using Dorsatro.AddIns.Core;
using Dorsatro.AddIns.Motherboard;
using Dorsatro.AddIns.RuntimeSetting;
using eBook.Resources;

namespace eBook.Model
{
    public class PresentationMotherboard : DefaultMotherboard, IMotherboard
    {
        public PresentationMotherboard(string _sliceType)
            : base()
        {
            // The slice type is passed on to every image, text and keyboard section created later.
            _procedureSliceType = _sliceType;
            Initial();
        }
        public PresentationMotherboard(XElement el)
            : base()
        {
            Initial();
            LoadXML(el);
        }
        private void Initial()
        {
            CanDrawOnMotherboard = true;
        }
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this repeatedly leaves exactly
        /// one subscription per event.
        /// </summary>
        public void Delegate()
        {
            this.MouseLeftButtonDown -= new MouseButtonEventHandler(this.MouseLeftButton_Down);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.MouseLeftButton_Down);

            this.MouseEnter -= new MouseEventHandler(this.OnMouseMove);
            this.MouseEnter += new MouseEventHandler(this.OnMouseMove);

            this.MouseLeftButtonUp -= new MouseButtonEventHandler(this.OnMouseUp);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(this.OnMouseUp);
        }

        public void LoadMotherboardSectionObjects(XElement xElement)
        {
            // This query is lazy, so each foreach below walks the XML children again. The
            // MotherboardSectionObjectList child and a FormatterType attribute on every element
            // must exist, or a NullReferenceException is thrown.
            IEnumerable<XElement> els = xElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject");
            foreach (var el in els)
            {
                // Sets hasTextSection only to true, and only when the Rtf attribute is non-empty;
                // it is never cleared here.
                if (el.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter")
                {
                    if (!string.IsNullOrEmpty(el.Attribute("Rtf").Value))
                        hasTextSection = true;
                }
            }

            ISection sec = null;

            //0：無圖片及影片，1：有圖片，2：有影片
            string haveVideo = "0";

            // A video or FLV element always raises the flag to "2", while an image only raises "0"
            // to "1". So the result does not depend on order: image then video gives "2", and so
            // does video then image.
            foreach (XElement el in els)
            {
                if (el.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter")
                {
                    if (haveVideo == "0")
                    {
                        haveVideo = "1";
                    }
                    continue;
                }

                //先看有沒有影片
                else if (el.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter" ||
                    el.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter")
                {
                    haveVideo = "2";
                    continue;
                }
            }


            // Sections are built in document order. Each is added to Children before Initial,
            // LoadXML and DrawObject run on it.
            foreach (XElement el in els)
            {
                switch (el.Attribute("FormatterType").Value)
                {
                    case "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter":
                        sec = new PresentationImageSection(_procedureSliceType);
                        //沒有影片時由圖片通知載入完成
                        if (haveVideo == "1")
                        {
                            hasVideo = false;
                            (sec as ImageSection).ImageLoaded += new EventHandler(ImageLoadedEvent);
                        }
                        this.Children.Add(sec as Canvas);
                        (sec as PresentationImageSection).Initial();
                        (sec as PresentationImageSection).LoadXML(el);
                        (sec as PresentationImageSection).DrawObject();

                        (sec as PresentationImageSection).LoadWhiteboard(el);
                        break;
                    case "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter":
                        sec = new PresentationTextSection(_procedureSliceType);
                        this.Children.Add(sec as Canvas);
                        (sec as PresentationTextSection).Initial();
                        (sec as PresentationTextSection).LoadXML(el);
                        (sec as PresentationTextSection).DrawObject();
                        break;
                    case "Dorsatro.AddIns.Motherboard.LightableKeyboardSectionObjectFormatter":
                        // For these three slice types keyboard elements are skipped entirely and
                        // no section is created.
                        if (_procedureSliceType != "eBook.Model.FrameProcedureSlice" && _procedureSliceType!="eBook.Model.MouseDragDropProcedureSlice" && _procedureSliceType!="eBook.Model.InteractiveProcedureSlice")
                        {
                            sec = new PresentationLightableKeyboardSection(_procedureSliceType);
                            this.Children.Add(sec as Canvas);
                            (sec as PresentationLightableKeyboardSection).Initial();

                            (sec as PresentationLightableKeyboardSection).LoadXML(el);

                            (sec as PresentationLightableKeyboardSection).DrawObject();

                            (sec as PresentationLightableKeyboardSection).LoadWhiteboard(el);
                        }
                        break;
                    case "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter":
                        // Video sections get no slice type. Given the second pass, haveVideo is
                        // "2" for every video element, so each one subscribes.
                        sec = new PresentationVideoSection();
                        if (haveVideo == "2")
                        {
                            hasVideo = true;
                            ((sec as VideoSection).VideoLoaded) += new EventHandler(VideoLoadedEvent);
                        }
                        this.Children.Add(sec as Canvas);
                        (sec as PresentationVideoSection).Initial();
                        (sec as PresentationVideoSection).LoadXML(el);
                        (sec as PresentationVideoSection).DrawObject();
                        break;
                    case "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter":
                        // FLV elements use the same section class as ordinary video.
                        sec = new PresentationVideoSection();
                        if (haveVideo == "2")
                        {
                            hasVideo = true;
                            ((sec as VideoSection).VideoLoaded) += new EventHandler(VideoLoadedEvent);
                        }
                        this.Children 
                            .Add(sec as Canvas);
                        (sec as PresentationVideoSection).Initial();
                        (sec as PresentationVideoSection).LoadXML(el);
                        (sec as PresentationVideoSection).DrawObject();
                        break;
                    // Flash sections never subscribe to a load event. Formatter types not listed
                    // in this switch are ignored.
                    case "Dorsatro.AddIns.Motherboard.FlashSectionObjectFormatter":
                        sec = new PresentationFlashSection();
                        this.Children.Add(sec as Canvas);
                        (sec as PresentationFlashSection).Initial();
                        (sec as PresentationFlashSection).LoadXML(el);
                        (sec as PresentationFlashSection).DrawObject();
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards a section's load notification with a null sender; the null check skips the
        /// raise when nothing is subscribed.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (ImageLoaded != null)
            {
                ImageLoaded(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same forwarding as ImageLoadedEvent, for video sections.
        /// </summary>
        private void VideoLoadedEvent(object sender, EventArgs e)
        {
            if (VideoLoaded != null)
            {
                VideoLoaded(null, EventArgs.Empty);
            }
        }
    }
}
