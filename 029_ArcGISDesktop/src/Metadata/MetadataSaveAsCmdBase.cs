/*
 * Saves the one selected item's metadata to a file picked in a save dialog, as HTML in the current
 * metadata style or as XML in the form the command's option picks. OnUpdate enables the button
 * only for a single selection that is not a local package. OnClick asks for the path, writes the
 * file on the queued worker thread, and shows any failure in a message box titled with the item's
 * name.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// Saves the selected item's (single selected item) metadata to a file the user names: as HTML in the
    /// current metadata style, or as XML (an exact copy, without machine names, without sensitive
    /// information, or as a metadata template). The subclasses choose only the option.
    /// </summary>
    internal class MetadataSaveAsCmdBase : Button
    {
        /// <summary>
        /// Set once at construction; it fixes both the file type offered and, for XML, the form
        /// written.
        /// </summary>
        private readonly SaveAsOptions _option;

        public MetadataSaveAsCmdBase(SaveAsOptions option)
        {
            _option = option;
        }

        protected override void OnUpdate()
        {
            var selectedItems = Utils.GetSelection();
            Enabled = selectedItems.Count() == 1 && !Utils.IsLocalPackageTypeID(selectedItems.First().TypeID);
        }

        protected override async void OnClick()
        {
            var selectedItems = Utils.GetSelection();
            // The selection is read again here rather than taken from OnUpdate.
            if (selectedItems.Count() != 1)
                return;
            var selectedItem = selectedItems.First();

            var isHTML = _option == SaveAsOptions.esriMDSaveAsHTML;
            var outputPath = Utils.BrowseForOutputFile(selectedItem.Name, isHTML ? "esri_browseDialogFilters_html_file" : "esri_browseDialogFilters_xml", isHTML ? ".html" : ".xml");
            // A null or empty path means the dialog was cancelled, so nothing is written.
            if (string.IsNullOrEmpty(outputPath))
                return;

            try
            {
                // Awaiting the queued task lets an exception from the save reach the catch below.
                await QueuedTask.Run(() =>
                {
                    // Copied to a local because both save methods take the value by ref.
                    ItemInfoValue iiv = selectedItem.ItemInfoValue;
                    if (isHTML)
                        ItemInfoHelper.SaveMetadataAsHTML(ref iiv, outputPath, MDSaveAsHTMLOption.esriCurrentMetadataStyle);
                    else
                        ItemInfoHelper.SaveMetadataAsXML(ref iiv, outputPath, GetXMLOption(_option));
                });
            }
            catch (Exception ex)
            {
                DialogManager.ShowMessageBox(ex.Message, selectedItem.Name, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>The XML form that an option saves.</summary>
        internal static MDSaveAsXMLOption GetXMLOption(SaveAsOptions option)
        {
            switch (option)
            {
                case SaveAsOptions.esriMDSaveAsXMRemoveMachineNames:
                    return MDSaveAsXMLOption.esriRemoveMachineNames;
                case SaveAsOptions.esriSaveAsRemoveAllSensitive:
                    return MDSaveAsXMLOption.esriRemoveAllSensitive;
                case SaveAsOptions.esriSaveAsTemplate:
                    return MDSaveAsXMLOption.esriMetadataTemplate;
                // Any other option, including esriMDSaveAsHTML, maps to an exact copy; OnClick
                // never sends HTML here.
                default:
                    return MDSaveAsXMLOption.esriExactCopy;
            }
        }
    }
}
