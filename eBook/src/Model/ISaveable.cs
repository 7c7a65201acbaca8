/*
 * Single-method contract that turns an object into an XElement.
 */
using System.Xml.Linq;

namespace eBook.Model
{
    public interface ISaveable
    {
        XElement SaveObject();
    }
}
