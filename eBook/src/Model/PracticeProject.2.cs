/*
 * Project type for practice sessions: it takes everything from DefaultProject, which loads the
 * given XML file name, and only sets _projectType to Practice.
 */
using eBook.WhiteBoard;
using eBook.Interface;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows;
using eBook.Model;
using System.Windows.Printing;
using eBook.Collaboration;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.Windows.Media.Animation;
using eBook.Resources;

namespace eBook.Model
{
    public class PracticeProject : DefaultProject, IProject
    {
        public PracticeProject(string xml_filename) : base(xml_filename)
        {
            _projectType = "Practice";
        
        }
    }
}
