/*
 * WPF user control with no logic beyond loading its XAML markup.
 */
namespace eBook.Control
{
  using System.Windows.Controls;

  public partial class SearchTargetAnchor : UserControl
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SearchTargetAnchor()
    {
      // Builds the elements declared in XAML.
      InitializeComponent();
    }
  }
}
