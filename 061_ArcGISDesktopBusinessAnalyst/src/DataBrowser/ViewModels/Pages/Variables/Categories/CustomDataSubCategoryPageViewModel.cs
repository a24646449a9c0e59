/*
 * Sub-category page for one custom data collection header, built on SubCategoryPageViewModel. It
 * differs from its base only in its image and its log settings: it uses the Custom image unless
 * the caller supplies one, turns off the detailed EUEI log and reports
 * "custom_data_sub_category_page" as its page name.
 */
using System.Windows.Media;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Commands;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Actions;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Images;


namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  internal class CustomDataSubCategoryPageViewModel : SubCategoryPageViewModel
  {
    /// <summary>
    /// When no image is given, the Custom image is created at 32 pixels.
    /// </summary>
    public CustomDataSubCategoryPageViewModel(PageViewModelBase parent, IDataCollectionHeader model) :
      base(parent, ResourceImages.DataBrowser.Custom.CreateImageSource32(), model)
    {
    }

    /// <summary>
    /// Takes the caller's image, for example a parent category's icon, in place of the Custom
    /// image.
    /// </summary>
    public CustomDataSubCategoryPageViewModel(PageViewModelBase parent, ImageSource imageSource, IDataCollectionHeader model)
      : base(parent, imageSource, model)
    {
    }

    /// <inheritdoc/>
    protected override bool CanWriteDetailedEUEILog { get { return false; } }

    /// <inheritdoc/>
    protected override string PageName { get { return "custom_data_sub_category_page"; } }
  }
}
