/*
 * Builds a frame step of a procedure from an XElement and renders its hints. The base constructor
 * parses the element first. This constructor then fills StepInfoOfThisSlice with fixed key and
 * answer values. ShowHints applies the hint flags to every touch rectangle inside the image
 * sections of the target canvas. In operating practice mode, while not playing, every flag is
 * cleared first, so colour, tick and hand are hidden.
 */
using System.Xml.Linq;

using System.Windows;
using System.Windows.Resources;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;


using eBook.Utility;

namespace eBook.Model
{
    using eBook.Utility;

    public class FrameProcedureSlice : GeneralProcedureSlice, IProcedureSlice
    {
        #region Constructor

        public FrameProcedureSlice(XElement el, string type)
            : base(el, type)
        {
            // Uses the runtime type name, so a subclass would record its own name instead of this
            // class's.
            this._procedureSliceType = this.GetType().ToString();

            // 步驟資訊錄製
            StepInfoOfThisSlice.stepName = eBook.Utility.StringExtensions.ExtractPlainTextFromRTBXAML(this.Description);
            // A frame step takes no key input: key "--", expected answer "Y" and an empty entered
            // answer.
            StepInfoOfThisSlice.keyName = "--";
            StepInfoOfThisSlice.answer = "Y";
            StepInfoOfThisSlice.inputAns = "";

            // True only when the base constructor produced at least one correlation item.
            StepInfoOfThisSlice.hasCorelationItem = (this.CorelationItems.Count > 0);
        }

        #endregion

        #region Override

        /// <summary>
        /// Only delegates to the base; kept as an override point.
        /// </summary>
        public override void CopyObjectsToList()
        {
            base.CopyObjectsToList();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Turns on the tick mark of the given object.
        /// </summary>
        private void ShowHook(WhiteboardObjectBase objectBase)
        {
            objectBase.ShowTick(true);
        }

        #endregion

        #region IProcedureSlice members

        public override void ShowHints()
        {
            // All three conditions must hold; otherwise the flags keep the values already set.
            if (Config.SelectedLaunchMode == LaunchMode.Operating &&
                PlayFunction.OpMode == OperationMode.Practice &&
                PlayFunction.playState != PlayState.Playing)
            {
                this._canShowHandImage = false;
                this._canShowRectangle = false;
                this._canShowTextBox = false;
                this._canShowConnector = false;
                this._cankeyInText = false;
                this._canShowTextHint = false;
                this._canShowAnswerHook = false;
            }

            // Only direct children of the target canvas are scanned; each ImageSection is then
            // searched as a Canvas, one level deep.
            foreach (UIElement ui in (this._Target as Canvas).Children)
            {
                if (ui is ImageSection)
                {
                    foreach (UIElement uiObject in (ui as Canvas).Children)
                    {
                        if (uiObject is InteractiveTouchRectangleObject)
                        {
                            (uiObject as InteractiveTouchRectangleObject).ShowColor(this._canShowRectangle);
                            (uiObject as InteractiveTouchRectangleObject).ShowTick(this._canShowAnswerHook);  // 看答案時不打勾
                            (uiObject as InteractiveTouchRectangleObject).ShowHand(this._canShowHandImage);
                        }
                        // Checked apart from the test above, so an object of both types gets the
                        // settings applied twice.
                        if (uiObject is TouchRectangleObject)
                        {
                            (uiObject as TouchRectangleObject).ShowColor(this._canShowRectangle);
                            (uiObject as TouchRectangleObject).ShowTick(this._canShowAnswerHook);
                            (uiObject as TouchRectangleObject).ShowHand(this._canShowHandImage);
                        }
                    }
                }
            }
        }

        #endregion
    }


}
