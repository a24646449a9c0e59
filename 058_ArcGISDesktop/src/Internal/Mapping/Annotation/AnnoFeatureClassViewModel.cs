using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// The annotation pane's feature class page (the root of its pages).
  /// </summary>
  internal class AnnoFeatureClassViewModel : PropertyChangedBase
  {
    /// <summary>
    /// Stores the pane's open annotation class edits: a modified class page above this one is applied, after asking
    /// when <paramref name="ask"/> is set (in test mode the answer is Yes).
    /// </summary>
    public async Task SaveCurrentProperties(bool ask)
    {
      var classVm = AnnotationFeatureClassDockPaneViewModel.GetInstance?.CurrentPage as AnnoClassViewModel;
      if (classVm == null || !classVm.IsModified)
        return;

      var res = MessageBoxResult.Yes;
      if (ask && !FrameworkApplication.TestMode)
        res = DialogManager.ShowMessageBox(AnnotationFeatureClassRes.SaveAnnoClassPropertiesMessage, AnnotationFeatureClassRes.SaveAnnoFeaturePropertiesHeader,
                                           MessageBoxButton.YesNo, MessageBoxImage.Warning);
      if (res == MessageBoxResult.Yes)
        await classVm.Apply();
    }
  }
}
