/*
 * Small ButtonClick handlers whose click methods each hand the work to something shared. That can
 * be PlayFunction state, a messaging channel chosen by configuration, or a newly created viewer
 * window. None of the classes keeps any state of its own.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Control;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class OpenWebBrowser : ButtonClick
    {
        public void clickaction() { }

        public void click()
        {
            // Version 2.0 and above sends a named command through CommandToWPF. Older versions,
            // for example 1.5, send the WEB_OPENBROWSER sync message through the play controller.
            if (Config.WPFCommunicationVersion >= 2.0)
            {
                MyScriptableManagedType.CommandToWPF("OpenWebBrowser", null);
            }
            else
            {
                PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER");
            }
        }
    }

    public class ExamList : ButtonClick
    {
        public void click()
        {
            // A new viewer is created on each click, and its exam list is loaded before it is
            // shown.
            QuestionBaseExamViewer myQuestion = new QuestionBaseExamViewer();
            myQuestion.LoadExamList();
            myQuestion.Show();
        }
    }

    public class Auto : ButtonClick
    {

        public void click()
        {
            // The controller is cast to the type tied to each mode. Modes without a case do
            // nothing.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    ((PresentationPlayFunctionsControl1)PlayFunction.PlayController).Auto();
                    break;

                case OperationMode.Presentation2:
                    ((DoublePagePlayControl)PlayFunction.PlayController).Auto();
                    break;

                case OperationMode.Practice:
                    ((PracticePlayFunctionsControl1)PlayFunction.PlayController).Auto();
                    break;
            }
        }
    }

    public class AdjustBookLayout : ButtonClick
    {
        public void click()
        {
            PlayFunction.CalvaVo.AdjustEBookLayout();
        }
    }
}
