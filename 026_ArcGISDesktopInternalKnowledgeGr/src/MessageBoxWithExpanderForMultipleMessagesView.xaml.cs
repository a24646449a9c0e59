/*
 * Code-behind for a MetroWindow view that adds no behavior beyond loading its XAML layout.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Interaction logic for MessageBoxWithExpanderForMultipleMessagesView.xaml
  /// </summary>
  public partial class MessageBoxWithExpanderForMultipleMessagesView : MetroWindow
  {
    #region Constructor

    public MessageBoxWithExpanderForMultipleMessagesView()
    {
      // Loads the XAML-defined content, which must happen before any named elements are used.
      InitializeComponent();
    }

    #endregion

  }
}
