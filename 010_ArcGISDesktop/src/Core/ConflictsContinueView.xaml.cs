/*
 * Window code-behind that only loads its markup-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  internal partial class ConflictsContinueView : MetroWindow
  {
    public ConflictsContinueView()
    {
      InitializeComponent();
    }
  }


}
