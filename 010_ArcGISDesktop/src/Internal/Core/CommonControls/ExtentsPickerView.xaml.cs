using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Markup;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  public class ExtentsPickerView : MetroWindow, IComponentConnector
  {
    internal ExtentEdit extentPicker;
    private bool _contentLoaded;

    public ExtentsPickerView()
    {
      InitializeComponent();
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
        return;
      this._contentLoaded = true;
      System.Uri resourceLocator = new System.Uri("/ArcGIS.Desktop.Core;component/commoncontrols/coordinatesystem/spatialfilter/extentspickerview.xaml", System.UriKind.Relative);
      System.Windows.Application.LoadComponent((object) this, resourceLocator);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    internal System.Delegate _CreateDelegate(System.Type delegateType, string handler)
    {
      return System.Delegate.CreateDelegate(delegateType, (object) this, handler);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      if (connectionId == 1)
        this.extentPicker = (ExtentEdit) target;
      else
        this._contentLoaded = true;
    }
  }
}
