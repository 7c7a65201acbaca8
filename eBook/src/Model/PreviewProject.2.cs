/*
 * A DefaultProject loaded from the given XML file and tagged with project type "Preview".
 */
namespace eBook.Model
{
	public class PreviewProject : DefaultProject,IProject
	{
        public PreviewProject(string xml_filename)
            : base(xml_filename)
        {
			_projectType = "Preview";
        }
	}
}
