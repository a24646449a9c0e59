/*
 * Code-behind for a MetroWindow dialog whose constructor only builds its XAML-declared content.
 */
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace Geoprocessing.Controls
{
  internal partial class TransformationView : MetroWindow
  {
    [SuppressMessage("Style Analysis", "AGLogUsageRuleID:StringIDsMustBeInUserStrings", Justification = "<Pending>")]
    public TransformationView()
    {
      // Without this call the window shows none of its XAML content.
      InitializeComponent();
    }
  }
}
