/*
 * Toggles the exam popup toolbar for users who are logged in. The constructor registers the
 * ExamList and InstantExam buttons with ButtonController. click either clears the popup toolbar,
 * adds those two buttons and shows it, or hides it when PlayFunction.PopupToolBarType shows the
 * exam toolbar is already up. It then stores the current slice's motherboard child count in
 * BookUtility.StartRemoveQuizIdx and hides note objects.
 */
using System.Text;
using eBook.Model;
using eBook.Utility;
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class CreateExam : ButtonClick
    {
        public CreateExam()
        {
            CreateButtons();
        }

        public void click()
        {
            //檢查是否有登入
            if(string.IsNullOrEmpty(Config.LoginID))
            {
                System.Resources.ResourceManager LocalizationResource = eBook.Resources.Localization.ResourceManager;
                MessageBox.Show(LocalizationResource.GetString("UseFunctionAfterLogin"));
                return;
            }

            if (Model.PlayFunction.PopupToolBarType != PopupToolBarType.CreateExam)
            {
                Model.PlayFunction.CalvaVo.PopupToolBar.CleanButton();
                AddButtons();
                Model.PlayFunction.PopupToolBarType = PopupToolBarType.CreateExam;
                Model.PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Visible;
            }
            else
            {
                Model.PlayFunction.PopupToolBarType = PopupToolBarType.None;
                Model.PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Collapsed;
            }
            DefaultMotherboard defaultMotherboard = Model.PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[Model.PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;
            // If the current slice's motherboard is not a DefaultMotherboard, the index and note
            // hiding are skipped, but the toolbar toggle above has already happened.
            if (defaultMotherboard == null)
            {
                return;
            }
            BookUtility.StartRemoveQuizIdx = defaultMotherboard.Children.Count;
            BookUtility.Instance.HideNoteObject();
        }

        private void CreateButtons()
        {
            ButtonController.Controller.CreateButton("ExamList", null); //建立題庫按鈕
            ButtonController.Controller.CreateButton("InstantExam", null); //建立即時出題按鈕
        }

        private void AddButtons()
        {
            // These lookups need the "ExamList" and "InstantExam" keys that CreateButtons
            // registered in the constructor.
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["ExamList"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["InstantExam"]);
        }
    }
}
