namespace eBook.Model
{
    /// <summary>
    ///  簡報功能專案描述：
    ///   繼承自DefaultProject物件，並宣告Project類型屬於Presentation。
    /// </summary>
    public class PresentationProject : DefaultProject, eBook.Model.IProject
    {
        #region Constructor

        /// <summary>
        /// 建構子：
        /// 呼叫父類別建構子並宣告Project類型屬於Presentation。
        /// </summary>
        /// <param name="xml_filename">簡報 Project 名稱</param>
        public PresentationProject(string xml_filename)
            : base(xml_filename)
        {
            // Marks this project as the presentation kind; the rest of the book project behaviour
            // comes from DefaultProject unchanged.
            _projectType = "Presentation";
        }

        #endregion Constructor
    }
}
