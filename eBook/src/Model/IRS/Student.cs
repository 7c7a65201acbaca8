using System.ServiceModel;

namespace eBook.Model.IRS
{
    /// <summary>
    /// Class to hold data related to a student.
    /// </summary>
    public class Student
    {
        /// <summary>
        /// Both values stay null until a caller sets them; nothing here checks them.
        /// </summary>
        public string UserID { get; set; }
        public string UserName { get; set; }
    }
}
