/*
 * Project type for presentations: it loads from the given XML file name through DefaultProject and
 * tags itself with the type string "Presentation".
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Control;
using Visibility = System.Windows.Visibility;
using System.IO.IsolatedStorage;
using eBook.Utility;


namespace eBook.Model
{
    public class PresentationProject : DefaultProject, IProject
    {
        public PresentationProject(string xml_filename)
            : base(xml_filename)
        {
            _projectType = "Presentation";
        }
    }
}
