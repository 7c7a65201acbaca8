/*
 * Fills the shared popup toolbar with the instant-exam tool set and shows it. The constructor
 * registers the ten buttons once with the shared ButtonController, under the names that AddButtons
 * later reads back. A click rebuilds the toolbar only when another tool set is showing, and then
 * records the current toolbar type. Every click also records where later board elements will start
 * and hides note objects.
 */
using System.Windows;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction {
	public class InstantExam : ButtonClick {
		public InstantExam() {
			CreateButtons();
		}

		public void click() {
			if (PlayFunction.PopupToolBarType != PopupToolBarType.InstantExam) {
				// Clearing first keeps buttons from the previous toolbar type from staying next to
				// the exam buttons.
				PlayFunction.CalvaVo.PopupToolBar.CleanButton();

				AddButtons();
				PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Visible;

				PlayFunction.PopupToolBarType = PopupToolBarType.InstantExam;
			}
			else {
				// A repeat click only re-shows the toolbar and marks it as CreateExam, so the
				// following click rebuilds the buttons again.
				PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Visible;
				PlayFunction.PopupToolBarType = PopupToolBarType.CreateExam;
			}

			// Records the current child count, so anything added after this click begins at that
			// index. For example, with 12 children the next one added sits at index 12.
			BookUtility.StartRemoveQuizIdx = ViewUtility.CurrentMotherboard.Children.Count;
			BookUtility.Instance.HideNoteObject();
		}

		
		/// <summary>
		/// Each name here must match a key that AddButtons reads from Buttons, or the dictionary
		/// lookup there throws.
		/// </summary>
		private void CreateButtons() {
			ButtonController.Controller.CreateButton("RedBrush", null);
			ButtonController.Controller.CreateButton("BlueBrush", null);
			ButtonController.Controller.CreateButton("BlackBrush", null);
			ButtonController.Controller.CreateButton("DrawToolBox", null);
			ButtonController.Controller.CreateButton("Sticky", null);
			ButtonController.Controller.CreateButton("Text1", null);
			ButtonController.Controller.CreateButton("Erase", null);
			ButtonController.Controller.CreateButton("InsertPicture", null);
			ButtonController.Controller.CreateButton("WhiteBoard", null);
			ButtonController.Controller.CreateButton("UploadExam", null);
		}

		/// <summary>
		/// Buttons appear on the toolbar in the order they are added here.
		/// </summary>
		private void AddButtons() {
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["RedBrush"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["BlueBrush"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["BlackBrush"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["DrawToolBox"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Sticky"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Text1"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Erase"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["InsertPicture"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["WhiteBoard"]);
			PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["UploadExam"]);
		}
	}
}
