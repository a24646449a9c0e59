/*
 * Abstract base for the Catalog-selection sharing buttons. Each subclass passes its SharingType to
 * the constructor, and OnClick awaits the subclass's ApplyAsync. Subclasses call the shared static
 * GetPublishableMultiSelectFromNonHistory to turn the current context-menu items into validated
 * geoprocessing tools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Sharing
{
  internal abstract class ShowSelectionWebToolNonHistoryPaneBase : Button
  {
    #region Protected Fields

    /// <summary>
    /// Set once by the constructor, and passed by the subclasses shown here to
    /// GPSharingHelper.LaunchPaneAsync.
    /// </summary>
    protected SharingType m_sharingType;

    #endregion

    #region Constructors

    protected ShowSelectionWebToolNonHistoryPaneBase(SharingType sharingType)
    {
      m_sharingType = sharingType;
    }

    #endregion

    #region Overridden Methods

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    #endregion

    #region Public Methods

    public abstract Task ApplyAsync();

    //Get the valid tools from the selected catalog items.
    public static async Task<IEnumerable<Item>> GetPublishableMultiSelectFromNonHistory(bool isGPService)
    {
      var selectedCatalogTools = SharingModule.CoreInternal.GetContextMenuProjectItems<Item>();
      List<GeoprocessingProjectItem> validTools = new List<GeoprocessingProjectItem>();
      // FindValidNonContainerItems fills validTools as it checks the selection, and its result
      // reports whether the selection can be shared.
      bool isvalid = await GPSharingWebToolViewModel.FindValidNonContainerItems(selectedCatalogTools, validTools, false);
      if (!isvalid)
      {
        // On failure an error box is shown and an empty list is returned, so each caller's Any()
        // check ends the command without opening a pane.
        DialogManager.ShowMessageBox(Resources.GPWebToolSharingNotSupportedTitle, Resources.GPWebToolSharingNotSupportedTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return new List<Item>();
      }
      return validTools.Cast<Item>();
    }

    #endregion
  }
}
