using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Base of the page buttons (margins, guides): they act on the active layout view's layout, are
  /// enabled while there is one, and set a changed copy of its page back as a whole.
  /// </summary>
  internal abstract class PageButtonBase : Button
  {
    protected Layout Layout => LayoutsModule.ActiveLayoutView?.Layout;

    /// <summary>The checked state as the page's flags take it.</summary>
    public new bool IsChecked
    {
      get => base.IsChecked == true;
      set => base.IsChecked = value;
    }

    public abstract Task ApplyAsync();

    protected override void OnUpdate() => Enabled = Layout != null;

    protected override async void OnClick() => await ApplyAsync();

    protected Task UpdatePage(CIMPage page, ServiceContracts.PageUpdateHint hint)
    {
      var layout = Layout;
      return layout == null ? Task.CompletedTask : QueuedTask.Run(() => layout.SetPageAsync(page, hint, false, null));
    }
  }
}
