/*
 * Contract for one procedure slice: interval and total seconds, string-typed settings such as
 * ErrorMode and the next-slice indexes, its IMotherboard, a list of CorelationItemStructure
 * entries, and a block of bool flags with methods that show or hide hints, color and answers.
 * Several settings, such as EnableAutoExplainVoice and the slice indexes, are typed as string
 * rather than bool or int.
 */
using System.Collections.Generic;
using eBook.Model;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows;

namespace eBook.Model
{
    public interface IProcedureSlice
    {
        int IntervalSeconds { get; set; }
        /// <summary>
        /// TotalSeconds has only a getter, so callers can read it but never assign it through this
        /// interface.
        /// </summary>
        int TotalSeconds { get; }

        string CustomNextProcedureSliceIndex { get; set; }

        string Description { get; set; }

        string ErrorMode { get; set; }

        string BackgroundImage { get; set; }

        string SliceIdentifier { get; set; }

        string OnErrorNextProcedureSliceindex { get; set; }

        string SliceCanShowOnErrorPromptAnswerDialog { get; set; }

        string EnableAutoExplainVoice { get; set; }

        string ExplainText { get; set; }

        string ErrorMessageBySelf { get; set; }

        IMotherboard Motherboard { get; set; }

        List<CorelationItemStructure> CorelationItems { get; set; }

        bool CanShowHandImage { get; set; }
        bool CanShowRectangle { get; set; }
        bool CanShowTextBox { get; set; }
        bool CanShowConnector { get; set; }
        bool CankeyInText { get; set; }
        bool CanShowTextHint { get; set; }
        bool CanShowAnswerHook { get; set; }
        string AnswerId { get; set; }
        bool CanShowColor { get; set; }
        bool CanShowAnswerError { get; set; }
        bool EnablePrevPage { get; set; }
        bool EnableNextPage { get; set; }

        void ShowHints();

        void HideHints();

        void ShowColor();
        /// <summary>
        /// Overload aimed at one item by id with an explicit on/off value, beside the parameterless
        /// ShowColor.
        /// </summary>
        void ShowColor(string id, bool showColor);

        void loadInteractionObjectGroupList();
        void RestoreItemsStateInGroup();

        void ShowAnswer();
    }
}
