using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Metadata.Views;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// Helpers of the metadata editor's pages and rules: the data context of an element and the
    /// metadata elements it holds, and the labels of validation anchors.
    /// </summary>
    internal static class Utils
    {
        /// <summary>The data context of an element, or null for anything that has none.</summary>
        internal static object GetDataContext(object element)
        {
            if (element is FrameworkElement frameworkElement)
                return frameworkElement.DataContext;
            if (element is FrameworkContentElement contentElement)
                return contentElement.DataContext;
            return null;
        }

        /// <summary>
        /// The metadata elements of a data context: one element, or the elements that an XPath
        /// binding selects; null when it holds none.
        /// </summary>
        internal static IEnumerable<XmlNode> GetXmlDataContext(object dataContext)
        {
            if (dataContext is XmlNode node)
                return new[] { node };
            if (dataContext is IEnumerable nodes && !(dataContext is string))
                return nodes.OfType<XmlNode>();
            return null;
        }

        /// <summary>
        /// An anchor's label for one element: the anchor name, and the element's number among its
        /// like-named siblings where there are several ("idCitation 2").
        /// </summary>
        internal static string GenerateLabel(string anchorName, XmlNode node)
        {
            var parent = node.ParentNode;
            if (parent == null)
                return anchorName;
            var siblings = parent.ChildNodes.Cast<XmlNode>().Where(child => child.Name == node.Name).ToList();
            if (siblings.Count < 2)
                return anchorName;
            return anchorName + " " + (siblings.IndexOf(node) + 1);
        }

        /// <summary>The items selected in the active project window (catalog pane or view); none elsewhere.</summary>
        internal static IEnumerable<Item> GetSelection()
        {
            if (FrameworkApplication.ActiveWindow is ArcGIS.Desktop.Internal.Core.IProjectWindow projectWindow && projectWindow.Selection != null)
                return projectWindow.Selection.Where(item => item != null).ToList();
            return Enumerable.Empty<Item>();
        }

        /// <summary>Whether the type is a package or archive file on disk, whose metadata can't be edited.</summary>
        internal static bool IsLocalPackageTypeID(string typeID)
        {
            switch (typeID)
            {
                case "map_mpk":
                case "map_mpkx":
                case "map_bpk":
                case "map_bpkx":
                case "map_mmpk":
                case "map_mspk":
                case "file_lpk":
                case "file_lpkx":
                case "file_lpk_schema":
                case "file_lpkx_schema":
                case "file_ppkx":
                case "file_aptx":
                case "file_zip":
                case "geoprocessing_gpk":
                case "geoprocessing_gpkx":
                case "locator_gcpk":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Whether the item belongs to the project (its metadata lives in the project).</summary>
        internal static bool IsProjectItem(Item item)
        {
            return item is IProjectItem;
        }

        /// <summary>
        /// Whether the text is a metadata document: well-formed XML whose root is metadata. A KML
        /// document is not one; isKML tells it apart. message holds the reason when it is not.
        /// </summary>
        internal static bool IsValidMetadata(string xml, out string message, out bool isKML)
        {
            message = string.Empty;
            isKML = false;
            var document = new XmlDocument();
            try
            {
                document.LoadXml(xml ?? string.Empty);
            }
            catch (XmlException ex)
            {
                message = ex.Message;
                return false;
            }
            var rootName = document.DocumentElement.LocalName;
            if (rootName == "metadata")
                return true;
            isKML = rootName == "kml";
            message = "The document's root element is " + rootName + ", not metadata.";
            return false;
        }

        /// <summary>
        /// The profile (metadata standard) that a metadata style follows, as shown in the import and export
        /// dialogs: the style's name; "Item Description" follows no profile and gives the ArcGIS metadata's name.
        /// </summary>
        internal static string GetProfileName(string styleName)
        {
            if (string.IsNullOrEmpty(styleName) || styleName == "Item Description")
                return MetadataViews.ImportExportOptionArcGISMetadata;
            return styleName;
        }

        /// <summary>
        /// The metadata formats that the import (isImport) or export dialog offers, each with its caption and
        /// transformation: the current style's profile first (unless the style is "Item Description", whose
        /// metadata is the ArcGIS metadata itself), then the ArcGIS metadata, the standards, and for an import
        /// the choice to let the engine find the format.
        /// </summary>
        internal static List<Tuple<string, MDTransformation>> GetMDTransformations(string styleName, string profileName, bool isImport)
        {
            var transformations = new List<Tuple<string, MDTransformation>>();
            if (!string.IsNullOrEmpty(styleName) && styleName != "Item Description")
                transformations.Add(Tuple.Create(string.Format(MetadataViews.ImportExportOptionCurrentStyle, profileName), new MDTransformation(MDImportExportOption.esriCurrentMetadataStyle)));
            transformations.Add(Tuple.Create(MetadataViews.ImportExportOptionArcGISMetadata, new MDTransformation(MDImportExportOption.esriMetadataStyleNone)));
            transformations.Add(Tuple.Create(MetadataViews.ImportExportOptionFGDC, new MDTransformation(MDImportExportOption.esriFgdcCsdgm)));
            transformations.Add(Tuple.Create(MetadataViews.ImportExportOptionISO19139, new MDTransformation(MDImportExportOption.esriIso19139)));
            transformations.Add(Tuple.Create(MetadataViews.ImportExportOptionISO19115_3, new MDTransformation(MDImportExportOption.esriIso19115_3)));
            transformations.Add(Tuple.Create(MetadataViews.ImportExportOptionDublinCorePlus, new MDTransformation(MDImportExportOption.esriDublinCorePlus)));
            if (isImport)
                transformations.Add(Tuple.Create(MetadataViews.ImportExportOptionDiscoverForMe, new MDTransformation(MDImportExportOption.esriIso19139Unknown)));
            return transformations;
        }

        /// <summary>The transformation of the caption chosen in a dialog; the first one when the caption is not among them.</summary>
        internal static MDTransformation GetMDTransformation(string caption, List<Tuple<string, MDTransformation>> transformations)
        {
            var found = transformations.FirstOrDefault(tuple => tuple.Item1 == caption) ?? transformations.FirstOrDefault();
            return found != null ? found.Item2 : new MDTransformation(MDImportExportOption.esriCurrentMetadataStyle);
        }

        /// <summary>
        /// Asks for the file that metadata is saved or exported to (the browse dialog in save mode, with the
        /// filter and extension given); null when the user cancels.
        /// </summary>
        internal static string BrowseForOutputFile(string title, string filterID, string extension)
        {
            var browseEnvironment = new BrowseEnvironment(filterID)
            {
                Title = title,
                IsSaveMode = true,
                SaveLocation = true,
                IsMultipleSelect = false,
                FileExtension = extension
            };
            var dialogResult = BrowseDialog.ShowDialog(browseEnvironment);
            if (dialogResult != true || browseEnvironment.SelectedParent == null || string.IsNullOrEmpty(browseEnvironment.SelectedText))
                return null;
            return System.IO.Path.Combine(browseEnvironment.SelectedParent.Path, System.IO.Path.ChangeExtension(browseEnvironment.SelectedText, extension));
        }

        /// <summary>
        /// Puts the English text of the style sheets' captions (XsltResources) in place of their resource
        /// identifiers: every attribute value and text of the document that is an identifier is replaced.
        /// </summary>
        internal static void SubstituteXsltResourceStrings(XmlDocument document)
        {
            var resources = ArcGIS.Desktop.Internal.Metadata.Properties.XsltResources.ResourceManager;
            foreach (XmlNode node in document.SelectNodes("//@*|//text()"))
            {
                var value = node.Value;
                if (string.IsNullOrWhiteSpace(value))
                    continue;
                var text = resources.GetString(value.Trim(), System.Globalization.CultureInfo.InvariantCulture);
                if (text != null)
                    node.Value = text;
            }
        }

        /// <summary>The classic metadata editor around an element: the first data context up its tree that is the editor's view model.</summary>
        internal static Editors.ClassicEditor.CMEViewModel GetClassicMetadataEditorViewModel(FrameworkElement element)
        {
            DependencyObject current = element;
            while (current != null)
            {
                if (GetDataContext(current) is Editors.ClassicEditor.CMEViewModel viewModel)
                    return viewModel;
                current = (current is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null) ?? LogicalTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
