/*
 * A geoprocessing parameter control whose value is set by browsing or by dropping text onto it.
 * The browse command builds catalog filters from the parameter's data type and opens the dialog in
 * save mode for non-folder outputs, or in open mode otherwise. It starts the dialog at a
 * remembered folder, then turns the selection into Value or passes several paths to the host. The
 * remembered folders are static, so every instance of this control shares them, and they change
 * only after a dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// Interaction logic for sceneLayerValidateInput.xaml
  /// </summary>
  /// 
  [ValueControlBase.gpControl(@"component/sceneLayers/sceneLayerValidateInput.xaml")]
  internal class sceneLayerValidateInput : ValueControlBase_DropSupport
  {
    /// <summary>
    /// Last confirmed parent folders, one for open-mode dialogs and one for save-mode dialogs; both
    /// start empty, which means nothing remembered yet.
    /// </summary>
    private static string _prev_input_location = string.Empty;
    private static string _prev_output_location = string.Empty;

    public sceneLayerValidateInput()
      : base()

    {
    } // sceneLayerValidateInput

    public System.Windows.Input.ICommand OnBrowse
    {
      get
      {
        return new ArcGIS.Desktop.Framework.RelayCommand(() => { handle_browse_button(); }, true);
      }
    }

    protected void handle_browse_button()
    {
      XName varDataType = XName.Get("datatype", "");
      // Get the current data type
      string currType = _typeXml.Element(varDataType).Attribute(XName.Get("name")).Value;
      var browseFilters = new List<BrowseProjectFilter>();
      browseFilters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_validateSLPK_input_folder"));
      if (currType == "DEWorkspace")
      {
        browseFilters.Add(ArcGIS.Desktop.Internal.GeoProcessing.FiltersUtil.FromDataType("DEWorkspace"));
      }
      // create the browser dialog
      var browser = FiltersUtil.createBrowserDialog(browseFilters);
      // set the title
      browser.Title = Name;
      // Output folders fall through to open mode with implied new folders allowed, because a
      // folder is picked rather than named.
      if (IsOutput && (currType != "DEFolder"))
      {
        // any new thing that we browse to will be interpreted as create new
        browser.IsSaveMode = true;
      }
      else
      {
        // new folders are OK
        browser.AllowImpliedNewFolderInResultPath = true;
        // multi select if applicable
        browser.IsMultipleSelect = _host.add_many(null);
      }

      // The location must be restored before the dialog is shown; saving happens only after OK, so
      // a cancelled dialog leaves both remembered folders unchanged.
      RestoreLocation(browser);

      bool? ok = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browser);
      // if cancel
      if (!ok.HasValue || !ok.Value)
        return;

      SaveLocation(browser);

      if (IsOutput)
      {
        if (browser.IsSaveMode)
        {
          // In save mode the typed text is taken as the value without further checks.
          Value = browser.SelectedText;
          return;
        }

        // allow browsed location in the dialog isn't identiefied
        if (browser.SelectedItems.Count() < 1)
        {
          // For output folders the branch above set this flag to true, so text typed with nothing
          // selected becomes the value.
          if (browser.AllowImpliedNewFolderInResultPath)
            Value = browser.SelectedText;
          return;
        }

        // output type browse
        Item item = browser.SelectedItems.FirstOrDefault();
        if (currType == "DEFolder")
        {
          Value = item.Path;
        }
        else
        {
          // The parent item's path is joined with the typed name, e.g. "C:\data" and "out" give
          // "C:\data\out".
          Value = System.IO.Path.Combine(item.Path, browser.SelectedText);
        }
      }
      else
      {
        // input i.e. some existing thing browsed to
        var items = browser.SelectedItems
              .OfType<IItemInternal>()
              .Select(it => it.ItemInfoValue.catalogPath)
              .Where(path => !string.IsNullOrWhiteSpace(path))
              .Distinct(StringComparer.OrdinalIgnoreCase)
              .ToArray();
        // With no usable path the value is left unchanged; with one it becomes Value; with more
        // they all go to the host instead of Value.
        switch (items.Length)
        {
          case 0:
            return;
          case 1:
            Value = items[0];
            return;
          default:
            _host.add_many(this, items);
            return;
        }
      }
    } // handle_browse_button

    /// <summary>
    /// A dropped string replaces the whole value; insertIndex is ignored.
    /// </summary>
    protected override void OnDropValue(string str, int insertIndex)
    {
      Value = str;
    } // OnDropValue

    /// <summary>
    /// Stores the selected parent's path in the bucket for the dialog's mode; a null parent or null
    /// path keeps the previous entry.
    /// </summary>
    protected static void SaveLocation(BrowseEnvironment browseEnv)
    {
      browseEnv.SaveLocation = true;
      Item selectedParent = browseEnv.SelectedParent;
      if (selectedParent != null)
      {
        string path = selectedParent.Path;
        if (browseEnv.IsSaveMode)
        {
          _prev_output_location = path ?? _prev_output_location;
        }
        else
        {
          _prev_input_location = path ?? _prev_input_location;
        }
      }
    } // SaveLocation

    /// <summary>
    /// Picks the remembered folder for the dialog's own mode, then the input folder, then the
    /// output folder, then the project home folder; if all are empty the dialog's default location
    /// is kept.
    /// </summary>
    protected static void RestoreLocation(BrowseEnvironment vm)
    {
      string location = vm.IsSaveMode ? _prev_output_location : _prev_input_location;
      if (location == string.Empty)
      {
        if (_prev_input_location != string.Empty)
        {
          location = _prev_input_location;
        }
        else if (_prev_output_location != string.Empty)
        {
          location = _prev_output_location;
        }
        else if (Project.Current != null)
        {
          location = Project.Current.HomeFolderPath;
        }
        if (location == string.Empty)
          return;
      }
      vm.InitialLocation = location;
    } // RestoreLocation
  } // class sceneLayerValidateInput
} // namespace Geoprocessing.Controls
