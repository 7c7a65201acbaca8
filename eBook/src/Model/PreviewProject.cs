/*
 * Project variant that loads like DefaultProject from the given XML file name and only marks its
 * type as "Preview".
 */
using System.Windows.Controls;
using System.Xml.Serialization;
using eBook.Utility;
using System.Windows;

namespace eBook.Model
{
    public class PreviewProject : DefaultProject,IProject
    {
        public PreviewProject(string xml_filename) : base(xml_filename)
        {
            _projectType = "Preview";
        }
    }
}
