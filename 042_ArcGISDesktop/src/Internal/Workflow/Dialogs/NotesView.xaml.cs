/*
 * Code-behind for a floating window with no logic beyond its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// Interaction logic for NotesView.xaml
  /// </summary>
  internal partial class NotesView : FloatingWindow
  {
    public NotesView()
    {
      // Builds the elements and layout declared in the paired XAML file.
      InitializeComponent();
    }
  }
}
