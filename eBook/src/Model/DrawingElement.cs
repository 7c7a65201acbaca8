using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows;
using eBook.Utility;
using eBook.Resources;


namespace eBook.Model
{
}
