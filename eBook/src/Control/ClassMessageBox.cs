/*
 * Declares an empty class with only a parameterless constructor; it holds no state and does no
 * work.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;
using static eBook.Utility.Enums;
using eBook.Buttons;
using eBook.WebService;

using SilverlightLearningRecord;
using eBook.Resources;
using eBook.Utility;


namespace eBook.Control
{
    public class ClassMessageBox
    {
        public ClassMessageBox()
        {
        }
    }
}
