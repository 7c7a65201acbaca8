/*
 * Click handler that opens the notes list window, initialized and moved to the left panel, but
 * only when a material is loaded.
 */
using System.Windows;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;
using eBook;
using eBook.Resources;

namespace eBook.Buttons.ClickFunction
{
      public class LoadNotesFunction : ButtonClick
       {
           public void click()
            {
                // A null, empty or "-1" MaterialID means no usable material, so a message box is
                // shown and the window does not open.
                if (string.IsNullOrEmpty(PlayFunction.MaterialID) || PlayFunction.MaterialID == "-1")
                {
                    MessageBox.Show("無法使用平台相關功能。");
                    return;
                }
                PlayFunction.CalvaVo.NotesListWindow.Initial();
                PlayFunction.CalvaVo.NotesListWindow.MoveToLeftPanel();
                PlayFunction.CalvaVo.NotesListWindow.Show();
 
            }
        }
       

    }
