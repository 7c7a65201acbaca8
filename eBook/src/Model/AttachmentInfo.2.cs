/*
 * Groups three strings for an attachment, Filename, Owner and Preserve, in one value type.
 */
using System.Windows.Controls;
using System.Windows;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Resources;


namespace eBook.Model
{
    struct AttachmentInfo
    {
        public string Filename;
        public string Owner;
        public string Preserve;
    }

}
