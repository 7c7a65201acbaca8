/*
 * Builds the operation record button on ImageTextButton with the "OperactionRecord" image and an
 * OperactionRecord click handler. SetBindingState lets callers retitle it: it maps a
 * PlayFunction.OperactionStates value to a localized tooltip and rebinds the button's ToolTip.
 */
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    public class OperactionRecordButton : ImageTextButton
    {
        public OperactionRecordButton(ButtonMove bm)
        {
            // The constructor binds no tooltip; the button gets one only when SetBindingState is
            // called.
            this.ImageFileName = "OperactionRecord";
            setUnPressImage();
            
            base.behavior.Attach(Button);
            
            buttonClick = new OperactionRecord();
            this.buttonMove = bm;
            this.state = "OperactionRecord";
            addMouseEvent();
        }

        /// <summary>
        /// The source starts as StartExam, so a value outside the four listed cases keeps that
        /// text. None gives CannotStartExam, Operacting gives SendExamResult and Finish gives
        /// ExamResultSended. Each call replaces the previous tooltip binding.
        /// </summary>
        internal void SetBindingState(PlayFunction.OperactionStates operactionStates)
        {
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.StartExam;
            
            switch (operactionStates)
            { 
                case PlayFunction.OperactionStates.None:
                    myBinding.Source = eBook.Resources.Localization.CannotStartExam;
                    break;
                case PlayFunction.OperactionStates.Initial:
                    myBinding.Source = eBook.Resources.Localization.StartExam;
                    break;
                case PlayFunction.OperactionStates.Operacting:
                    myBinding.Source = eBook.Resources.Localization.SendExamResult;
                    break;
                case PlayFunction.OperactionStates.Finish:
                    myBinding.Source = eBook.Resources.Localization.ExamResultSended;
                    break;
            }
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);

        }


    }
}
