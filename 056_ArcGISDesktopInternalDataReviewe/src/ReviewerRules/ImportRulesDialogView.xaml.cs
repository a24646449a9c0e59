/*
 * Code-behind for the import-rules dialog view; it only loads the components declared in its XAML.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows.Markup;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Interaction logic for ImportRulesDialogView.xaml
  /// </summary>
  internal partial class ImportRulesDialogView
  {
    public ImportRulesDialogView()
    {
      InitializeComponent();
    }
  }
}
