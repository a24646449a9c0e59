/*
 * WPF code-behind for a user control whose only logic is loading its XAML-defined content when
 * constructed.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.StandaloneTable
{
  /// <summary>
  /// Interaction logic for SourceView.xaml
  /// </summary>
  internal partial class SourceView : UserControl
  {
    internal SourceView()
    {
      // Builds the control from its compiled XAML, so it must run before any element declared
      // there is used.
      InitializeComponent();
    }
  }
}
