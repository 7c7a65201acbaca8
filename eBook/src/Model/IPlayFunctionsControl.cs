/*
 * Contract for a control that can be sized, tracks a current procedure slice index and holds an
 * IProject.
 */
using eBook.Utility;
using System.Windows.Controls;
using System.Windows;
namespace eBook.Model
{
    public interface IPlayFunctionsControl
    {
        void SetSize(double w, double h);
        int CurrentProcedureSliceIndex { get; set; }
        IProject Project { get; set; }
    }
}
