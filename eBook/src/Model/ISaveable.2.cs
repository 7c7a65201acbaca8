using System.Xml.Linq;

namespace eBook.Model
{
    /// <summary>
    /// This interface indicates that you can store the object into XML like format.
    /// </summary>
    /// <remarks>
    /// The method returns the XElement of the object. 
    /// </remarks>
    public interface ISaveable
    { 
        /// <summary>
        /// Returns the XML form of the object so it can be stored.
        /// </summary>
        XElement SaveObject();
        

    }
}
