namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Directions
{
  internal sealed class NADirectionsPrintPreviewView : 
    ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow,
    System.Windows.Markup.IComponentConnector
  {
    internal System.Windows.Controls.DocumentViewer fixedDocumentView;
    private bool _contentLoaded;

    public NADirectionsPrintPreviewView()
    {
      this.InitializeComponent();
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
        return;
      this._contentLoaded = true;
      System.Windows.Application.LoadComponent((object) this, new System.Uri("/ArcGIS.Desktop.NetworkAnalysis.Transportation;component/views/directions/nadirectionsprintpreviewview.xaml", System.UriKind.Relative));
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.3.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
    {
      if (connectionId == 1)
        this.fixedDocumentView = (System.Windows.Controls.DocumentViewer) target;
      else
        this._contentLoaded = true;
    }
  }
}
