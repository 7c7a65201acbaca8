/*
 * Internal struct holding three strings that describe one attachment.
 */
using System.Windows;
using System.Windows.Controls;

namespace eBook.Model
{
    internal struct AttachmentInfo
    {
        public string Filename;
        public string Owner;
        public string Preserve;
    }
}
