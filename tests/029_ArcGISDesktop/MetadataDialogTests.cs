using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Metadata;
using ArcGIS.Desktop.Internal.Metadata.Views;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktopMetadata
{
  [Collection("Framework model")]
  public class MetadataDialogTests
  {
    // The import dialog offers the metadata formats of the current metadata style: where the administrator
    // locks the style, that style's own format comes first and is chosen; the engine may be left to find
    // the format. A source path enables OK, and clearing it disables OK again.
    [Fact]
    public void ImportDialog_OffersTheLockedStylesFormatFirstAndNeedsASource()
    {
      Model.AdministratorSettings.Initialize(XDocument.Parse(
        "<AdminSettings xmlns='urn:arcgis-desktop-admin-settings'><Catalog><MetadataStyle isLocked='true'>FGDC CSDGM Metadata</MetadataStyle></Catalog></AdminSettings>"));
      try
      {
        var dialog = new ImportMetadataDialogViewModel(null);

        Assert.Equal(MetadataViews.ImportExportOptionCurrentStyle, dialog.MetadataTypes[0]);
        Assert.Equal(dialog.MetadataTypes[0], dialog.CurrentMetadataType);
        Assert.Contains(MetadataViews.ImportExportOptionDiscoverForMe, dialog.MetadataTypes);
        Assert.False(dialog.OKEnabled);

        dialog.SourceCatalogPath = "/data/roads.xml";
        Assert.True(dialog.OKEnabled);
        dialog.SourceCatalogPath = string.Empty;
        Assert.False(dialog.OKEnabled);
      }
      finally
      {
        Model.AdministratorSettings.Initialize((XDocument)null);
      }
    }

    // The export dialog, under the default style (an item description, which has no format of its own),
    // offers the ArcGIS metadata first and no format finding; the content chosen says what the exported
    // copy leaves out.
    [Fact]
    public void ExportDialog_OffersTheFormatsAndTheContentLeavesOutWhatWasChosen()
    {
      var dialog = new ExportMetadataDialogViewModel(null);

      Assert.Equal(MetadataViews.ImportExportOptionArcGISMetadata, dialog.CurrentMetadataType);
      Assert.DoesNotContain(MetadataViews.ImportExportOptionDiscoverForMe, dialog.MetadataTypes);
      Assert.Equal(MDExportRemovalOption.esriExportExactCopy, dialog.RemovalOption);

      dialog.CurrentContentType = MetadataViews.WithoutSensitiveInfoOption;
      Assert.Equal(MDExportRemovalOption.esriExportRemoveAllSensitive, dialog.RemovalOption);
    }
  }
}
