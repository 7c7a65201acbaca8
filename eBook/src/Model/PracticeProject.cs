/*
 * Marks a project loaded from an XML file as type Practice.
 */
namespace eBook.Model
{
    public class PracticeProject : DefaultProject,IProject
    {
        public PracticeProject(string xml_filename)
            : base(xml_filename)
        {
            this._projectType = "Practice";
        }
    }
}
