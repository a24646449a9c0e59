using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using ESRI.ArcGIS.ItemIndex;
using MDTransformation = ArcGIS.Desktop.Internal.Core.MDTransformation;

namespace ArcGIS.Desktop.Metadata
{
  /// <summary>
  /// The module as the core and the other parts find it (010's IArcGISMetadata under esri_metadata_module): the
  /// selected item's metadata in the metadata pane, the details panes' metadata pages (the item description as HTML),
  /// the metadata saved as HTML and the transformation of the current metadata style.
  /// </summary>
  internal sealed partial class MetadataModule : IArcGISMetadata
  {
    /// <summary>The details panes' browsers by pane id, each with the item it shows.</summary>
    private readonly Dictionary<uint, (WebViewBrowser browser, ItemInfoValue iiv)> _detailsPanes = new Dictionary<uint, (WebViewBrowser, ItemInfoValue)>();

    /// <summary>The metadata being read for a details pane (its path and type) and its cancellation.</summary>
    private (string catalogPath, string typeID) _browsing;
    private CancellationTokenSource _browsingCancel;

    /// <summary>Opens the metadata pane on the item selected in the active project window, else on the active map's or layout's selected item.</summary>
    Task IArcGISMetadata.ViewMetadata()
    {
      var item = Utils.GetSelection().FirstOrDefault()
        ?? (FrameworkApplication.FindModule("esri_mapping") as IArcGISModuleMetadata)?.GetSelectedItem()
        ?? (FrameworkApplication.FindModule("esri_layouts") as IArcGISModuleMetadata)?.GetSelectedItem();
      if (item != null)
        FrameworkApplication.Panes.Create(MetadataEditPaneViewModel.PaneID, item);
      return Task.CompletedTask;
    }

    /// <summary>The pane's metadata page (one browser a pane), showing the item's metadata (read at the path given where there is one).</summary>
    FrameworkElement IArcGISMetadata.GetMetadataDetailsPane(string path, ItemInfoValue iiv, string selectedItemDisplayType, uint paneID)
    {
      if (!string.IsNullOrEmpty(path))
        iiv.catalogPath = path;
      var browser = _detailsPanes.TryGetValue(paneID, out var pane) && !pane.browser.Disposed ? pane.browser : new WebViewBrowser();
      _detailsPanes[paneID] = (browser, iiv);
      ShowMetadata(paneID);
      return browser;
    }

    /// <summary>The text without its markup: tags become spaces, entities their characters, and runs of white space one space.</summary>
    string IArcGISMetadata.StripHTML(string xmlString) => StripHTML(xmlString);

    private static string StripHTML(string xmlString)
    {
      if (string.IsNullOrEmpty(xmlString))
        return string.Empty;
      var text = WebUtility.HtmlDecode(Regex.Replace(xmlString, "<[^>]*>", " "));
      return Regex.Replace(text, @"\s+", " ").Trim();
    }

    /// <summary>Stops the reading of the metadata for a details pane where it is of the path and type given.</summary>
    void IArcGISMetadata.CancelBrowsing(string catalogPath, string typeID)
    {
      if (string.Equals(_browsing.catalogPath, catalogPath, StringComparison.OrdinalIgnoreCase) && _browsing.typeID == typeID)
        _browsingCancel?.Cancel();
    }

    Task IArcGISMetadata.EditMetadataOnSelectedItem(Item item) => EditMetadataOnSelectedItem(item);

    /// <summary>The layer's metadata now comes from its source or not: the metadata shown is read again.</summary>
    void IArcGISMetadata.OnMetadataSourceChanged(bool bFromSource) => ((IArcGISMetadata)this).OnMetadataUpdated();

    /// <summary>The pane's metadata page shows the item selected.</summary>
    void IArcGISMetadata.OnSelectionChanged(ItemInfoValue iiv, bool bCalledFromCatalogView, int paneID)
    {
      if (!_detailsPanes.TryGetValue((uint)paneID, out var pane))
        return;
      _detailsPanes[(uint)paneID] = (pane.browser, iiv);
      ShowMetadata((uint)paneID);
    }

    /// <summary>Another view is active: the metadata pages are read again for their items.</summary>
    void IArcGISMetadata.OnActiveViewChanged()
    {
      foreach (var paneID in _detailsPanes.Keys.ToList())
        ShowMetadata(paneID);
    }

    /// <summary>The transformation of the current metadata style (the one the import and export use for it).</summary>
    MDTransformation IArcGISMetadata.GetCurrentTransformation()
    {
      var style = Settings.Default.MetadataStyle;
      var lockedStyle = CatalogSettings.MetadataStyle;
      if (lockedStyle != null && lockedStyle.IsLocked)
        style = lockedStyle.GetValue();
      if (string.IsNullOrEmpty(style) || style == "Item Description")
        return new MDTransformation(MDImportExportOption.esriMetadataStyleNone);
      if (style.Contains("FGDC"))
        return new MDTransformation(MDImportExportOption.esriFgdcCsdgm);
      if (style.Contains("19115-3"))
        return new MDTransformation(MDImportExportOption.esriIso19115_3);
      if (style.Contains("Dublin"))
        return new MDTransformation(MDImportExportOption.esriDublinCorePlus);
      return new MDTransformation(MDImportExportOption.esriIso19139);
    }

    /// <summary>Writes the item's metadata (read in the project given) to the file as an HTML page.</summary>
    void IArcGISMetadata.SaveMetadataAsHTML(int projectID, ref ItemInfoValue iiv, string outputFilePath, MDSaveAsHTMLOption outputType)
    {
      var xml = ItemInfoHelper.ItemInfoService.GetMetadata2(projectID, ref iiv).xml;
      System.IO.File.WriteAllText(outputFilePath, MetadataHtml(xml, outputType), Encoding.UTF8);
    }

    /// <summary>The metadata pages go back to their start.</summary>
    void IArcGISMetadata.NavigationReset()
    {
      foreach (var (browser, _) in _detailsPanes.Values)
      {
        if (!browser.Disposed && browser.CoreWebView2 != null)
          _ = browser.ExecuteScriptAsync("window.scrollTo(0, 0);");
      }
    }

    /// <summary>Metadata changed: the last metadata read is dropped and the metadata pages are read again.</summary>
    void IArcGISMetadata.OnMetadataUpdated()
    {
      _lastMD.xml = string.Empty;
      foreach (var paneID in _detailsPanes.Keys.ToList())
        ShowMetadata(paneID);
    }

    /// <summary>The item's metadata changed: the metadata pages that show it are read again.</summary>
    void IArcGISMetadata.OnItemMetadataUpdated(Item item)
    {
      if (item == null)
        return;
      _lastMD.xml = string.Empty;
      foreach (var paneID in _detailsPanes.Where(it => string.Equals(it.Value.iiv.catalogPath, item.Path, StringComparison.OrdinalIgnoreCase)).Select(it => it.Key).ToList())
        ShowMetadata(paneID);
    }

    /// <summary>The details pane closed: the reading stops and its browsers are let go (the next page is a new one).</summary>
    void IArcGISMetadata.OnDetailsPaneClosed()
    {
      _browsingCancel?.Cancel();
      _detailsPanes.Clear();
    }

    /// <summary>Reads the pane's item's metadata (on the queued thread) and shows it as HTML in the pane's browser, unless the reading is cancelled.</summary>
    private async void ShowMetadata(uint paneID)
    {
      if (!_detailsPanes.TryGetValue(paneID, out var pane))
        return;
      _browsingCancel?.Cancel();
      var cancel = _browsingCancel = new CancellationTokenSource();
      _browsing = (pane.iiv.catalogPath, pane.iiv.typeID);
      var xml = await ItemInfoHelper.GetMetadataAsync(pane.iiv);
      _lastMD.xml = xml;
      if (cancel.IsCancellationRequested || pane.browser.Disposed)
        return;
      await pane.browser.InitializeAsync();
      if (!cancel.IsCancellationRequested && !pane.browser.Disposed)
        pane.browser.NavigateToString(MetadataHtml(xml, MDSaveAsHTMLOption.esriCurrentMetadataStyle));
    }

    /// <summary>
    /// The metadata as an HTML page in the form of its item description: title, tags, summary, description (without its
    /// markup), credits and use limitations; the full form adds every other element that holds text.
    /// </summary>
    private static string MetadataHtml(string xml, MDSaveAsHTMLOption option)
    {
      XElement root = null;
      try
      {
        root = string.IsNullOrEmpty(xml) ? null : XDocument.Parse(xml).Root;
      }
      catch (XmlException)
      {
      }
      var info = root?.Element("dataIdInfo");
      var title = info?.Element("idCitation")?.Element("resTitle")?.Value.Trim();
      var tags = string.Join(", ", info?.Element("searchKeys")?.Elements("keyword").Select(it => it.Value.Trim()) ?? Enumerable.Empty<string>());
      var html = new StringBuilder("<html><head><meta charset=\"utf-8\"/></head><body>");
      html.Append("<h1>").Append(WebUtility.HtmlEncode(string.IsNullOrEmpty(title) ? XsltResources.idNoTitle : title)).Append("</h1>");
      void section(string caption, string text, string none)
      {
        if (string.IsNullOrEmpty(text) && none == null)
          return;
        html.Append("<h2>").Append(WebUtility.HtmlEncode(caption)).Append("</h2><p>")
          .Append(WebUtility.HtmlEncode(string.IsNullOrEmpty(text) ? none : text)).Append("</p>");
      }
      section(XsltResources.idTags, tags, XsltResources.idNoTagsForItem);
      section(XsltResources.idSummary_ItemDescription, info?.Element("idPurp")?.Value.Trim(), XsltResources.idNoSummaryForItem);
      section(XsltResources.idDesc_ItemDescription, StripHTML(info?.Element("idAbs")?.Value), XsltResources.idNoDescForItem);
      section(XsltResources.idCredits_ItemDescription, info?.Element("idCredit")?.Value.Trim(), XsltResources.idNoCreditsForItem);
      section(XsltResources.idLimOfUse, info?.Element("resConst")?.Element("Consts")?.Element("useLimit")?.Value.Trim(), null);
      if (option == MDSaveAsHTMLOption.esriArcGISFull && root != null)
      {
        foreach (var element in root.Descendants().Where(it => !it.HasElements && !string.IsNullOrWhiteSpace(it.Value)))
          section(element.Name.LocalName, element.Value.Trim(), null);
      }
      return html.Append("</body></html>").ToString();
    }
  }
}
