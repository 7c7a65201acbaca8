/*
 * Builds a preview board that turns the section list of an XML slice into child canvas sections.
 * Each constructor calls Initial, which only allows drawing on the board. The string constructor
 * also stores the slice type, which later decides whether keyboard sections are created.
 * LoadMotherboardSectionObjects creates one preview section for each known FormatterType, adds it
 * to the board, and then initializes, loads and draws it. Image-load events from image and video
 * sections are raised again as the board's own ImageLoaded. checkNeedScreenShot reports whether a
 * photo object sits on the board or directly inside one of its image sections.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace eBook.Model
{
    public class PreviewMotherboard : DefaultMotherboard, IMotherboard
    {
        #region 建構子(Constructors)
        /// <summary>
        /// 建構子(Construc)
        /// </summary>
        public PreviewMotherboard()
        {

        }

        /// <summary>
        ///  建構子(Construc)
        /// </summary>
        /// <param name="_sliceType"></param>
        public PreviewMotherboard(string _sliceType)
        {
            // The slice type is stored before Initial, and each section created later receives it.
            _procedureSliceType = _sliceType;

            Initial();
        }

        /// <summary>
        /// 建構子(Construc)
        /// </summary>
        /// <param name="el"></param>
        public PreviewMotherboard(XElement el)
        {
            // Initial runs before LoadXML, so drawing is already allowed while the board's XML is
            // applied. This constructor leaves the slice type unset.
            Initial();
            LoadXML(el);
        }
        #endregion 建構子(Constructors)
        #region 方法(Method)
        /// <summary>
        /// 初始化(Initial)，完成後則為一基本物件
        /// </summary>
        private void Initial()
        {
            //設定允許從母板繪出物件
            CanDrawOnMotherboard = true;
        }

        /// <summary>
        /// 建子物件放入母板以進行播放程序，依據教學流程針對每個物件做初始化
        /// </summary>
        public void LoadMotherboardSectionObjects(XElement xElement, int SliceIndex)
        {
            // Only MotherboardSectionObject elements under MotherboardSectionObjectList are read,
            // in document order.
            IEnumerable<XElement> SectionObjects = xElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject");
            ISection oSectionObject = null;
            foreach (XElement el in SectionObjects)
            {
                // An element whose FormatterType matches no case is skipped, and no section is
                // added for it.
                switch (el.Attribute("FormatterType").Value)
                {
                    case "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter":
                        oSectionObject = new PreviewImageSection(_procedureSliceType);
                        (oSectionObject as PreviewImageSection).SliceIndex = SliceIndex;

                        // The section joins the board before Initial, so it already has this board
                        // as its parent during initialization.
                        this.Children.Add(oSectionObject as Canvas);
                        (oSectionObject as ImageSection).ImageLoaded += new EventHandler(ImageLoadedEvent);
                        (oSectionObject as PreviewImageSection).Initial();
                        (oSectionObject as PreviewImageSection).LoadXML(el);
                        (oSectionObject as PreviewImageSection).DrawObject();


                        // When the flag is set, the element is only stored in thisWBxElement, and
                        // the whiteboard is not loaded at this point.
                        if (!Utility.Config.loadReleaseWhiteBoardObjectV2)
                            (oSectionObject as PreviewImageSection).LoadWhiteboard(el);    //已轉檔照片物件出現並綁定whiteboard   (舊版)
                        else
                            (oSectionObject as PreviewImageSection).thisWBxElement = el;
                        break;

                    case "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter":
                        // Text sections follow the same order: add to the board, initialize, load,
                        // draw. They send no load event.
                        oSectionObject = new PreviewTextSection(_procedureSliceType);
                        this.Children.Add(oSectionObject as Canvas);
                        (oSectionObject as PreviewTextSection).Initial();
                        (oSectionObject as PreviewTextSection).LoadXML(el);
                        (oSectionObject as PreviewTextSection).DrawObject();
                        break;

                    case "Dorsatro.AddIns.Motherboard.LightableKeyboardSectionObjectFormatter":
                        // The check compares the stored slice type with the full type name of
                        // FrameProcedureSlice.
                        if (_procedureSliceType != typeof(FrameProcedureSlice).ToString())//注意：當是課綱討論卡時不產生鍵盤物件
                        {
                            oSectionObject = new PreviewLightableKeyboardSection(_procedureSliceType);
                            this.Children.Add(oSectionObject as Canvas);
                            (oSectionObject as PreviewLightableKeyboardSection).Initial();
                            (oSectionObject as PreviewLightableKeyboardSection).LoadXML(el);
                            (oSectionObject as PreviewLightableKeyboardSection).DrawObject();
                            (oSectionObject as PreviewLightableKeyboardSection).LoadWhiteboard(el);
                        }
                        break;

                    case "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter":
                        // Only this video case connects ImageLoaded. It reaches the event through
                        // an ImageSection cast.
                        oSectionObject = new PreviewVideoSection();
                        (oSectionObject as ImageSection).ImageLoaded += new EventHandler(ImageLoadedEvent);
                        this.Children.Add(oSectionObject as Canvas);
                        (oSectionObject as PreviewVideoSection).Initial();
                        (oSectionObject as PreviewVideoSection).LoadXML(el);
                        (oSectionObject as PreviewVideoSection).DrawObject();
                        break;


                    case "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter":
                        // Flv sections are built like video sections but raise no ImageLoaded on
                        // the board.
                        oSectionObject = new PreviewVideoSection();
                        this.Children.Add(oSectionObject as Canvas);
                        (oSectionObject as PreviewVideoSection).Initial();
                        (oSectionObject as PreviewVideoSection).LoadXML(el);
                        (oSectionObject as PreviewVideoSection).DrawObject();
                        break;
                }

                
            }
        }
        /// <summary>
        /// Sends the board's ImageLoaded with a null sender and empty arguments, so listeners
        /// cannot tell which section finished loading.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (ImageLoaded != null)
                ImageLoaded(null, EventArgs.Empty);
        }

        /// <summary>
        /// 檢查是否需要螢幕截圖
        /// </summary>
        /// <returns></returns>
        public Boolean checkNeedScreenShot()
        {
            // Only direct children are checked, plus one level inside image sections.
            foreach (UIElement item in this.Children)
            {
                if (item is ImageSection)
                {
                    ImageSection ims = (item as ImageSection);
                    // A photo object nested deeper than an image section's direct children is not
                    // found.
                    foreach (UIElement item2 in ims.Children)
                    {
                        if (item2 is eBook.Model.ObjectV2.PhotoObject)
                            return true;
                    }
                }
                if (item is eBook.Model.ObjectV2.PhotoObject)
                    return true;
            }
            // An empty board, or a board with no photo objects in those places, needs no
            // screenshot.
            return false;
        }
        #endregion 方法(Method)
    }
}
