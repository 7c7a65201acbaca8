/*
 * Describes one slice of an interactive procedure. It covers timing, the next slice to use
 * normally and on error, error and explanation settings, and the board it shows. It also carries
 * correlation items, each with an answer state. A set of bool flags switches hint elements on and
 * off: hand image, rectangle, text box, connector, text input, text hint, answer hook and color.
 * ShowHints and the two ShowColor overloads are the actions that go with those flags.
 */
using System.Collections.Generic;
using eBook.Utility;


namespace eBook.Model
{
    public interface IProcedureSlice
    {
        int IntervalSeconds
        {
            get;
            set;
        }

        /// <summary>
        /// TotalSeconds has no setter, so callers can read it but only IntervalSeconds can be
        /// assigned.
        /// </summary>
        int TotalSeconds
        {
            get;
        }

        /// <summary>
        /// Both next-slice targets are strings rather than int indexes.
        /// </summary>
        string CustomNextProcedureSliceIndex
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        string ErrorMode
        {
            get;
            set;
        }

        string BackgroundImage
        {
            get;
            set;
        }

        string SliceIdentifier
        {
            get;
            set;
        }

        string OnErrorNextProcedureSliceindex
        {
            get;
            set;
        }

        string SliceCanShowOnErrorPromptAnswerDialog
        {
            get;
            set;
        }

        string EnableAutoExplainVoice
        {
            get;
            set;
        }

        string ExplainText
        {
            get;
            set;
        }

        string ErrorMessageBySelf
        {
            get;
            set;
        }

        IMotherboard Motherboard
        {
            get;
            set;
        }

        /// <summary>
        /// Each item pairs an identifier with an AnswerState of Correct, Incorrect or Idle.
        /// </summary>
        List<CorelationItemStructure> CorelationItems
        {
            get; 
            set;
        }
        bool CanShowHandImage 
        {
            get; 
            set;
        }
        bool CanShowRectangle 
        {
            get; 
            set;
        }
        bool CanShowTextBox 
        {
            get; 
            set;
        }
        bool CanShowConnector
        {
            get;
            set;
        }
        bool CankeyInText
        {
            get;
            set;
        }
        bool CanShowTextHint
        {
            get;
            set;
        }
        bool CanShowAnswerHook
        {
            get;
            set;
        }
        string AnswerId
        {
            get;
            set;
        }
        bool CanShowColor
        {
            get;
            set;
        }
        void ShowHints();

        void ShowColor();
        /// <summary>
        /// 特殊物件: 提示及字符顯示高亮
        /// </summary>
        /// <param name="id"></param>
        /// <param name="showColor"></param>
        void ShowColor(string id,bool showColor);

    }
}
