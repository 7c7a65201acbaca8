/*
 * Preview motherboard that rebuilds its section objects from XML. The string constructor records
 * the procedure slice type and enables drawing. The XElement constructor enables drawing and calls
 * LoadXML, and the parameterless one does neither. LoadMotherboardSectionObjects picks a preview
 * section class for each element's FormatterType and adds it to Children. It then runs Initial,
 * LoadXML and DrawObject, plus LoadWhiteboard for image and keyboard sections. Image loads are
 * relayed through this board's ImageLoaded.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows;
using eBook.Control;

namespace eBook.Model
{
    public class PreviewMotherboard : DefaultMotherboard, IMotherboard
    {
        public PreviewMotherboard()
        {
        }
        public PreviewMotherboard(string _sliceType)
        {
            _procedureSliceType = _sliceType;
            Initial();
        }

        public PreviewMotherboard(XElement el)
        {
            Initial();
            LoadXML(el);
        }

        private void Initial()
        {
            CanDrawOnMotherboard = true;
        }

        /// <summary>
        /// 载入母板物件
        /// </summary>
        /// <param name="xElement"></param>
        public void LoadMotherboardSectionObjects(XElement xElement)
        {
            // The MotherboardSectionObjectList child is dereferenced without a check, so it must
            // be present. An empty list adds no children.
            var query = from obj in xElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject")
                        select obj;
            ISection section = null;

            foreach (var sectionXml in query)
            {
                // Each section element needs a FormatterType attribute, because Value is read
                // without a null check.
                string sType = sectionXml.Attribute("FormatterType").Value;

                switch (sType)
                {
                    case "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter":
                        // ImageLoaded is hooked before Initial and LoadXML run, so loads raised
                        // during setup reach ImageLoadedEvent.
                        section = new PreviewImageSection(_procedureSliceType);
                        this.Children.Add(section as Canvas);
                        (section as ImageSection).ImageLoaded += new EventHandler(ImageLoadedEvent);
                        (section as PreviewImageSection).Initial();
                        (section as PreviewImageSection).LoadXML(sectionXml);
                        (section as PreviewImageSection).DrawObject();
                        (section as PreviewImageSection).LoadWhiteboard(sectionXml);
                        break;

                    case "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter":
                        section = new PreviewTextSection(_procedureSliceType);
                        this.Children.Add(section as Canvas);
                        (section as PreviewTextSection).Initial();
                        (section as PreviewTextSection).LoadXML(sectionXml);
                        (section as PreviewTextSection).DrawObject();
                        break;

                    case "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter":
                        section = new PreviewVideoSection();
                        (section as ImageSection).ImageLoaded += new EventHandler(ImageLoadedEvent);
                        this.Children.Add(section as Canvas);
                        (section as PreviewVideoSection).Initial();
                        (section as PreviewVideoSection).LoadXML(sectionXml);
                        (section as PreviewVideoSection).DrawObject();
                        break;
                    // Flv sections reuse PreviewVideoSection but get no ImageLoaded hook, so they
                    // forward no load events.
                    case "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter":
                        section = new PreviewVideoSection();
                        this.Children.Add(section as Canvas);
                        (section as PreviewVideoSection).Initial();
                        (section as PreviewVideoSection).LoadXML(sectionXml);
                        (section as PreviewVideoSection).DrawObject();
                        break;
                    case "Dorsatro.AddIns.Motherboard.LightableKeyboardSectionObjectFormatter":
                        // On a FrameProcedureSlice the keyboard section is skipped entirely, so no
                        // child is created.
                        if (_procedureSliceType == "eBook.Model.FrameProcedureSlice") break; //一般页的镜框动画不填色

                        section = new PreviewLightableKeyboardSection(_procedureSliceType);
                        this.Children.Add(section as Canvas);
                        (section as PreviewLightableKeyboardSection).Initial();
                        (section as PreviewLightableKeyboardSection).LoadXML(sectionXml);
                        (section as PreviewLightableKeyboardSection).DrawObject();
                        (section as PreviewLightableKeyboardSection).LoadWhiteboard(sectionXml);
                        break;
                    // Unrecognised formatter types are ignored.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Relays a section's image load as this board's ImageLoaded with a null sender, so
        /// listeners cannot tell which section raised it.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (ImageLoaded != null)
            {
                ImageLoaded(null, EventArgs.Empty);
            }
        }
    }
}
