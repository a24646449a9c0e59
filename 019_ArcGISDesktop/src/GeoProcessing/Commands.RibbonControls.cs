/*
 * Holds the ribbon and context-menu controls for the ModelBuilder pane, plus a geoprocessing
 * callback that offers a rematch after Geocode Addresses finishes. Each control looks up the
 * active pane through FrameworkApplication.Panes.ActivePane, cast to ModelBuilderPaneViewModel,
 * each time it runs, and hands the work to that pane rather than keeping a reference to it. The
 * geocode callback takes the counts from the tool's messages, zooms to the selected layers on a
 * pool thread, and then asks Yes/No on the UI dispatcher. The dynamic menus rebuild their items on
 * each popup. ConnectElementsDynamicMenu records separator rows in OnPopup, and its OnClick needs
 * those rows to turn a clicked row back into a parameter index.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Media;
using System.Threading;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

using AFW = ArcGIS.Desktop.Internal.Framework;
using MB = ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using GPResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources;

namespace ArcGIS.Desktop.GeoProcessing
{
  partial class Commands
  {
	/// <summary>
	/// Handles geoprocessing events, but only "OnEndExecute" does anything. Any other event name,
	/// or a result that is null, failed or canceled, returns without a prompt.
	/// </summary>
	internal static void GPGeocodeAddressesFunctionCallback(string eventName, Object obj)
	{
		// prompt for the Geocode Addresses rematch once the tool has finished

		if (GeoprocessingModule.isAppClosing())
			return;

		IGPResult result = null;

		if (eventName == "OnEndExecute")
		{
			// obj is null here when it does not implement IGPResult, and the check below then ends
			// the callback.
			result = obj as IGPResult;

			if (result == null) return;
			if (result.IsFailed) return;

			if (result.IsCanceled)
			{
				return;
			}

			var messages = result.Messages;
			// These four stay empty if no message qualifies, and the prompt still appears. In that
			// case sMsg becomes "\n\t\n\t\n\t\n\n\n\n" followed by the rematch question.
			string fullMsg = string.Empty;
			string totalMatched = string.Empty;
			string totalUnmatched = string.Empty;
			string totalTied = string.Empty;

			foreach (var m in messages)
			{
				if (m.Type == GPMessageType.Informative)
				{
					var text = m.Text;
					// Only informative messages that contain the resource text
					// RematchDialogRecordsHour are candidates for the counts.
					if (text.IndexOf(LocalResources.GpResources.RematchDialogRecordsHour) >= 0)
					{
						var splits = text.Split(new String[] { "\n" }, StringSplitOptions.None);
						// The message must split on "\n" into exactly four lines: the summary,
						// then the matched, unmatched and tied totals. For example, a text with
						// three newlines fills all four values, while two or four newlines skip
						// that message and the search goes on.
						if (splits.Count() == 4)
						{
							fullMsg = splits[0];
							totalMatched = splits[1];
							totalUnmatched = splits[2];
							totalTied = splits[3];
							// The first message that qualifies wins, so later ones are not read.
							break;
						}
					}
				}
			}

			var fullMsgStr = string.Format("{0}", fullMsg);
			var totalMatchedStr = string.Format("{0}", totalMatched);
			var totalUnmatchedStr = string.Format("{0}", totalUnmatched);
			var totalTiedStr = string.Format("{0}", totalTied);

			// Lays out the summary and the matched and unmatched totals on tab-indented lines. The
			// tied total follows after a blank line, then the resource question after another.
			var sMsg = "\n\t" + fullMsgStr + "\n\t" + totalMatchedStr + "\n\t" + totalUnmatchedStr + "\n\n" + totalTiedStr + "\n\n" + LocalResources.GpResources.RematchDialogMessage;
			try
			{
				// The zoom and prompt run on a pool thread, so this callback returns as soon as
				// the work is queued.
				ThreadPool.QueueUserWorkItem(_ =>
				{
					try
					{
						// Any exception from reading the table of contents or zooming, including a
						// missing map view, is swallowed so the prompt still appears.
						var layers = GeoprocessingModule.MappingInternal.ActiveTOC.SelectedLayers.ToArray();
						GeoprocessingModule.MappingInternal.ActiveMapView.ZoomToLayers(layers);
					}
					catch { }

					// Dispatcher.Invoke runs the message box and the command on the WPF UI thread
					// and blocks the pool thread until the user answers.
					Application.Current.Dispatcher.Invoke(() =>
					{
						// Any answer other than Yes, including closing the dialog, ends without
						// opening the rematch table.
						if (AFW.DialogManager.ShowMessageBox(sMsg, LocalResources.GpResources.RematchDialogTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
						{
							return;
						}

						// If no plug-in is found under this ID, or it is not an ICommand, the
						// prompt ends silently.
						var ic = FrameworkApplication.GetPlugInWrapper("esri_mapping_OpenRematchTableContextMenuItem", true) as ICommand;
						if (ic == null)
						{
							return;
						}

						ic.Execute(null);
					});
				});
			}
			catch (AggregateException ae)
			{
				// Inner TaskCanceledExceptions count as handled. Handle rethrows an
				// AggregateException holding any other inner exceptions.
				ae.Handle((e) =>
				{
					return e is TaskCanceledException;
				});
			}
			return;
		}
	}

    /// <summary>
    /// Color picker that reads the selected color from the active ModelBuilder pane in QueryColor
    /// and applies a new one through ApplyColor.
    /// </summary>
    internal class TextColorPickerViewModel : ColorPickerViewModel, IDisposable
    {
        /// <summary>
        /// Set once by Dispose. It is the only state Dispose changes.
        /// </summary>
        private bool _disposed;
        public TextColorPickerViewModel() : base()
		{
			// The returned task is not awaited, so construction finishes before the first refresh
			// completes.
			RefreshAsync();
		}

		protected override async void OnUpdate()
		{
			//We need this extra clause as there is a bug in the framework where we
			//don't call ClearCachedDamlElementsAsPlugin when closing the pane.  So, we are left with an
			//pane when the pane is closed.
			if (!Commands.IsPaneLoaded)
				return;
			await RefreshAsync();
		}

		/// <summary>
		/// The finalizer only calls Dispose, which only sets the flag.
		/// </summary>
		~TextColorPickerViewModel()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
		}

		private async void OnSelectionChanged()
		{
			// Refreshes only while a ModelBuilder pane is active, so other panes leave the shown
			// color unchanged.
			if (!(FrameworkApplication.Panes.ActivePane is ModelBuilderPaneViewModel))
				return;
			await RefreshAsync();
		}

		public async override Task QueryColor()
        {
            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (actPane == null)
                return;

            // Cleared first, so a failed read does not leave a stale color. When no ModelBuilder
            // pane is active, the return above keeps the previous value.
            _selectedColor = null;
            _selectedColor = actPane.SelectedColor();
        }

        public async override Task ApplyColor(CIMColor color)
        {
            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            // A null color or a missing ModelBuilder pane is ignored, and nothing is changed.
            if ((actPane != null) && color != null)
            {
                await actPane.ChangeColorEventAsync(color);
            }
        }
    }

    /// <summary>
    /// Font-size combo box. It fills its preset sizes once at construction, resyncs the shown size
    /// from the pane on update and dropdown open, and sends typed sizes to the pane.
    /// </summary>
    internal class FontFamilySizes : ComboBox
    {
        public FontFamilySizes()
        {
            initComboBox();
        }

        /// <summary>
        /// Preset entries, in ascending order. Their ToString text is what initComboBoxItem matches
        /// against.
        /// </summary>
        readonly double[] Sizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        protected override void OnDropDownOpened()
        {
            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (actPane != null)
            {
                string init = actPane.CheckFontFamilySize();
                initComboBoxItem(init);
            }
        }

        /// <summary>
        /// Text that does not parse as a double under the current culture is ignored. For example,
        /// "12" calls ChangeLabelFontsSizeAsync(12), and "abc" changes nothing.
        /// </summary>
        protected override async void OnTextChange(string text)
        {
            base.OnTextChange(text);
            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (actPane == null)
                return;
            if (!double.TryParse(text, out double fSize))
                return;
            await actPane.ChangeLabelFontsSizeAsync(fSize);
        }

        private void initComboBoxItem(string selectedFontSize) 
        {
			// An empty string clears the selection. A null string, such as when no pane was active
			// at construction, matches no item, fails TryParse and leaves the control unchanged.
			if (selectedFontSize == "")
			{
                SelectedIndex = -1;
                return;
			}

            // Exact text comparison against the preset items. For example, "12" selects the item
            // built from 12.
            IEnumerable<Object> query = from ci in ItemCollection where (ci as ComboBoxItem).Text == selectedFontSize select ci;
            if (query.Count() > 0)
            {
                SelectedItem = query.FirstOrDefault() as ComboBoxItem;
                Text = selectedFontSize;
            }
			else
			{
                // A size outside the presets is shown as text only if it lies strictly between 2
                // and 72. For example, "13" shows as text with no item selected, while "1" or "80"
                // leaves the control unchanged.
                if (double.TryParse(selectedFontSize, out double fs) && fs < 72 && fs > 2 )
                {
                    Text = selectedFontSize;
					SelectedIndex = -1;
                }
			}
        }

        private void initComboBox()
        {

            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

            foreach (double sz in Sizes)
            {
                // Items are added before the initial sync, so initComboBoxItem has entries to
                // match.
                ComboBoxItem item = new ComboBoxItem() { Text = sz.ToString() };
                base.Add(item);
            }

            var init = actPane?.CheckFontFamilySize();
            initComboBoxItem(init);

        }

        protected override void OnUpdate()
        {
          //We need this extra clause as there is a bug in the framework where we
          //don't call ClearCachedDamlElementsAsPlugin when closing the pane.  So, we are left with an
          //pane when the pane is closed.
          if (!Commands.IsPaneLoaded)
            return;
          var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

			// With no nodes selected, the diagram's own font size is shown. Otherwise the size
			// comes from the pane's check of the selection.
			if (actPane.diagram.Selection.Nodes.Count == 0)
				initComboBoxItem(actPane.diagram.fontSize.ToString());
			else
			{
				var init = actPane.CheckFontFamilySize();
				initComboBoxItem(init);
			}
        }
    }

    /// <summary>
    /// Font-family combo box. It is filled with the system fonts in name order and synced with the
    /// pane's font, or the diagram default when nothing is selected.
    /// </summary>
    internal class FontFamilyChoices : ComboBox
    {
        public FontFamilyChoices()
        {
            initComboBox();
        }

        protected override void OnDropDownOpened()
        {
            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (actPane != null)
            {
                string init = actPane.CheckFontFamilies();
                initSelected(init);
            }
        }

        protected override async void OnTextChange(string text)
        {
            base.OnTextChange(text);
            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
            if (actPane == null)
                return;

            // The comparison ignores case, so text that only repeats the current font, such as
            // "arial" against "Arial", does not call ChangeLabelFontsAsync.
            if (String.Compare(actPane.CheckFontFamilies(), text, true) != 0)
            {
                await actPane.ChangeLabelFontsAsync(text);
            }

        }

        private void initSelected(string selectedFont)
        {
            // Returns early when the text already matches, so an unchanged font does not reselect
            // an item.
            if (Text == selectedFont) return;

            if (selectedFont == "")
            {
                SelectedIndex = -1;
            }
            else
            { 
            // If no item matches, the current text and selection stay as they are.
            foreach (ComboBoxItem ci in ItemCollection)
            {
                if (ci.Text == selectedFont)
                {
                    SelectedItem = ci;
                    Text = ci.Text;
                    return;
                }
            }
            }
        }

        private void initComboBox()
        {

            var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

            // Sorted by Source name, so items appear in that alphabetical order.
            var fonts = Fonts.SystemFontFamilies.OrderBy(currentValue => currentValue.Source).ToList();

            if (fonts != null) 
            { 
                foreach (FontFamily ff in fonts)
                {
                    ComboBoxItem item = new ComboBoxItem() { Text = ff.Source };
                    base.Add(item);
                }

            var init = actPane?.CheckFontFamilies();
            initSelected(init);
            }
        }

        protected override void OnUpdate()
        {
          //We need this extra clause as there is a bug in the framework where we
          //don't call ClearCachedDamlElementsAsPlugin when closing the pane.  So, we are left with an
          //pane when the pane is closed.
          if (!Commands.IsPaneLoaded)
            return;
          var actPane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;

			// With no nodes selected, the diagram's default family is shown. Otherwise the family
			// comes from the pane's check of the selection.
			if (actPane.diagram.Selection.Nodes.Count == 0)
				initSelected(actPane.diagram.fontFamily.Source);
			else
			{
				var init = actPane.CheckFontFamilies();
				initSelected(init);
			}
        }
    }

        /// <summary>
        /// Each member is given an explicit number, so reordering members keeps their values.
        /// </summary>
        public enum SubStyle
        {
            All = 0,
            Color = 1,
            LineColor = 2,
            TextColor = 3,
            Size = 4,
            Width = 5,
            Angle = 6,
            FontName = 7,
            FontBold = 8,
            FontItalic = 9,
            FontUnderline = 10,
            FontStrikethrough = 11,
            GapX = 12,
            GapY = 13
        }

        static Dictionary<string, string> s_LastPage = new Dictionary<string, string>();

		public enum LREventsParams
		{
			NoChange = 0,
			LocateFeatures = 1,
			TransformRoutes = 2
		}
	} //label formatting


    ///
    /// DynamicMenus for GP Tools
    /// 
    ///
	internal class ToolboxContextDynamicMenu : DynamicMenu
	{
		/// <summary>
		/// Offers the repair toolbox entry only when the invalid-toolbox state is set and the
		/// context item resolves to a path containing ".atbx".
		/// </summary>
		protected override void OnPopup()
		{
			if (FrameworkApplication.State.Contains("esri_geoprocessing_toolbox_InvalidCondition")) //only provide the repair option on applicable toolboxes (.atbx)
			{
				var contextItem = FrameworkApplication.ContextMenuDataContext;
				// The context item may be a ToolInfo directly, or a GeoprocessingProjectItem that
				// wraps one.
				ToolInfo toolInfo = contextItem as ToolInfo;
				if (toolInfo == null)
				{
					var gpProjItem = contextItem as GeoprocessingProjectItem;
					if (gpProjItem != null)
						toolInfo = gpProjItem.ToolInfo;
				}
				// The "== true" test turns a null toolInfo into false. Contains is a
				// case-sensitive substring check.
				if (toolInfo?.GetPhysicalPath().Contains(".atbx") == true)
					AddReference("esri_geoprocessing_repairToolbox");
			}
		}
	}


	/// <summary>
	/// Node Right Click Menu.
	/// </summary>
	internal class NodeRightClickDynamicMenu : DynamicMenu
  {
    /// <summary>
    /// Builds the node menu from the keys in NodePropertiesForContextMenu. Each key except
    /// "suggestNextTool" is removed after use, so those entries apply to one popup only.
    /// </summary>
    protected override void OnPopup()
    {
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
      if (activePane == null)
        return;

      string key = "suggestNextTool";
      if (activePane.NodePropertiesForContextMenu.ContainsKey(key))
      {
        var pw = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_nextToolSuggestionMenu", true);
        // The menu caption is taken from the plug-in wrapper, so it follows the registered
        // caption.
        AddReference("esri_modelbuilder_nextToolSuggestionMenu", pw.Caption, null);
      }

      key = "addToDisplay";
      if (activePane.NodePropertiesForContextMenu.ContainsKey(key))
      {
        // The Off button's caption is used for both the on and off entries, so the two variants
        // show the same text.
        var pw = FrameworkApplication.GetPlugInWrapper("esri_modelBuilder_addToDisplayOffButton", true);
        // The stored Value picks which button ID is added: the On variant when true, the Off
        // variant when false.
        if (activePane.NodePropertiesForContextMenu[key].Value)
        {
          AddReference("esri_modelBuilder_addToDisplayOnButton", pw.Caption, null);
        }
        else
        {
          AddReference("esri_modelBuilder_addToDisplayOffButton", pw.Caption, null);
        }
        activePane.NodePropertiesForContextMenu.Remove(key);
      }
      key = "intermediateState";
      if (activePane.NodePropertiesForContextMenu.ContainsKey(key))
      {
        var pw = FrameworkApplication.GetPlugInWrapper("esri_modelBuilder_DeleteIntermediateDataOffButton", true);
        if (activePane.NodePropertiesForContextMenu[key].Value)
        {
          AddReference("esri_modelBuilder_DeleteIntermediateDataOnButton", pw.Caption, null);


        }
        else
        {
          AddReference("esri_modelBuilder_DeleteIntermediateDataOffButton", pw.Caption, null);
        }
        activePane.NodePropertiesForContextMenu.Remove(key);
      }

      key = "parameter";
      if (activePane.NodePropertiesForContextMenu.ContainsKey(key))
      {
        var pw = FrameworkApplication.GetPlugInWrapper("esri_modelbuilder_parameterButton", true);
        if (activePane.NodePropertiesForContextMenu[key].Value)
        {
          AddReference("esri_modelbuilder_parameterOnButton", pw.Caption, null);
        }
        else
        {
          AddReference("esri_modelbuilder_parameterOffButton", pw.Caption, null);
        }
        activePane.NodePropertiesForContextMenu.Remove(key);
      }
    }
  }
  internal class ConnectElementsDynamicMenu : DynamicMenu
  {
    public ConnectElementsDynamicMenu()
      : base()
    {
    }

    /// <summary>
    /// Rows of the separators added before the environment group and the last precondition; -1
    /// means no such separator. OnClick reads envIndex to undo the extra rows.
    /// </summary>
    int envIndex = -1, preIndex = -1;
    /// <summary>
    /// Row of every separator added before a precondition, one per separator.
    /// </summary>
    readonly List<int> preIndexes = new List<int>();

    protected override void OnPopup()
    {
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
      if (activePane == null)
        return;

      // Reads the current connection without removing it. If there is none, the menu gets no
      // items.
      if (!activePane._ConnectionInfos.TryPeek(out ModelBuilderPaneViewModel.ConnectionInfo conn))
        return;

      // Reset on each popup so that rows from an earlier popup do not skew OnClick.
      envIndex = -1;
      preIndex = -1;
      preIndexes.Clear();

      // Row counting starts at 2 because rows 0 and 1 are the header and its separator.
      int i = 2;
      int k = 2;
      bool first = true;

      if (conn != null)
      {
        Add(GPResources.MB_connect_header, "", false, false, true);
        AddSeparator();

        foreach (var param in conn.Params)
        {
          var key = param.Item1;
          // Only entries of type 101 or 102 carry Item4 into the item's second argument; other
          // types pass an empty string.
          string value = (param.Item3 == 101 || param.Item3 == 102) ? param.Item4 : "";

          // Only the first type-102 entry adds a separator, and only if it is not the first row
          // after the header. For example, with params A(101), B(102), C(102), A is row 2, the
          // separator is row 3 (envIndex=3), then B is row 4 and C is row 5.
          if ((param.Item3 == 102) && first)
          {
            if (k > 2)
            {
              envIndex = k;
              AddSeparator();
              k++;
            }
            first = false;
          }
          else if (param.Item3 == 103)
          {
			  key = GPResources.ModelPrecondition;		
  			  // Every precondition entry (type 103) adds its own separator when it is not first,
  			  // and preIndexes records each one. OnClick subtracts one row for each of them
  			  // that comes before the clicked row.
  			  if (k > 2)
			  {
				  preIndex = k;
				  preIndexes.Add(k);
				  AddSeparator();
				  k++;
			  }
			  value = "DrawLinks16";
          }
          
          // The displayed key may be replaced for preconditions, but Item1 is always passed as the
          // last argument.
          Add(key, value, "", "", null, false, true, false, null, param.Item1);

          k++;
          i++;
        }
      }
    }

    protected override async void OnClick(int index)
    {
      base.OnClick(index);
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
      if (activePane == null)
        return;

      // Dragging is paused while the connection is made and is set again in finally, even if the
      // connect call throws.
      activePane._DragDropConnect?.Reset();
      try
      {
        // Peek reads the same connection that OnPopup showed, without removing it.
        ModelBuilderPaneViewModel.ConnectionInfo curConnection = activePane._ConnectionInfos.Peek();

        // Maps the row back to a parameter index. For example, clicking row 5 above gives 5-2=3,
        // then 2 after the env separator, with no precondition rows to subtract, so C at index 2
        // is chosen.
        int i = index - 2;
        if (envIndex >= 0 && index > envIndex)
          i--;
        i -= preIndexes.Count(p => index > p);
        await activePane.OnConnectElementAsync(i, curConnection);
      }
      finally
      {
        activePane._DragDropConnect?.Set();
      }
    }
  }

  /// <summary>
  /// Filter menu that lists five fixed labels, with a separator after the first.
  /// </summary>
  internal class SearchFilterDynamicMenu : DynamicMenu
  {
    enum FilterTypes
      {
          All = 0,
          Tools = 1,
          InputParameters = 2,
          OutputParameters = 3,
          Variables = 4
      }
    private string[] FilterTypesValues ={ "All",
                     "Tools",
                     "Input Paramters",
                     "Output Paramters",
                     "Variables"};

    protected override void OnPopup()
    {
      int i = 0, j = 0;
      bool first = false;
      foreach (string filter in FilterTypesValues)
      {
        // Each label is also passed as the last argument of Add.
        Add(filter, "", "", "", null, false, true, false, null, filter);


        // first starts false, so only the first pass adds a separator and flips the flag. The
        // result is "All", a separator, then the other four labels.
        if (!first)
        {
          first = !first;
          AddSeparator();
        }

        i++;
        j++;
      }
    }

	protected override void OnClick(int index)
	{
	}
  }

  /// <summary>
  /// Node Right Click Menu.
  /// </summary>
  internal class MakeVariableFromParameterDynamicMenu : DynamicMenu
  {
    /// <summary>
    /// Adds one item per parameter label in list order, so the clicked index is also that label's
    /// position in _parameterLabels.
    /// </summary>
    protected override void OnPopup()
    {
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
     var currentSelection = activePane._parameterLabels;
      if (currentSelection != null) for (int index = 0; index < currentSelection.Count; index++)
      {
        // The icon comes from the node type the pane reports for the same index.
        var icon = MB.MBNode.IconFromDataType(activePane.GetMdNodeTypeFromParameterList(index));
        Add(currentSelection[index], icon, "", "", null, false, true, false, null, currentSelection[index]);
      }
    }

    protected override void OnClick(int index)
    {
      base.OnClick(index);
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
      // The returned task is not awaited, so Activate runs right away.
      activePane.MakeVariableFromParameterAsync(index);
      activePane.Activate();
    }
  }

  /// <summary>
  /// Node Right Click Menu.
  /// </summary>
  internal class MakeVariableFromEnvironmentDynamicMenu : DynamicMenu
  {
    protected override void OnPopup()
    {
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
      var currentSelection = activePane._environmentLabels;
      if (currentSelection != null)
      {
        // Copies and sorts the environment names before adding them, so the clicked index refers
        // to this sorted order rather than to the dictionary order.
        List<string> orderedEnvs = new List<string>(currentSelection.Keys);
        orderedEnvs.Sort();
        foreach (string env in orderedEnvs)
        {
          var icon = MB.MBNode.IconFromDataType(activePane.GetMdNodeTypeFromEnvironmentLabels(env));
          Add(env, icon, "", "", null, false, true, false, null, env);
        }
      }
    }

    protected override void OnClick(int index)
    {
      base.OnClick(index);
      var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
      // The index passed on is the item's position in the sorted list built in OnPopup.
      activePane.MakeVariableFromEnvironmentAsync(index);
      activePane.Activate();
    }
  }

	/// <summary>
	/// Toggle between the Pan and Interact modes of the active ModelBuilder pane.
	/// </summary>
	internal class PanMode : Internal.Core.CommonControls.Ribbon.ToggleButtonBase
	{
		public PanMode() { }
		public override Task<bool?> QueryAsync()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (null == activePane)
				return Task.FromResult<bool?>(null);
			return Task.FromResult<bool?>(activePane.Mode == MindFusion.Diagramming.Wpf.Behavior.Pan);
		}

		public override Task ApplyAsync(bool isChecked)
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			// ApplyAsync assigns Mode directly, while OnClick goes through SetMode. Both choose
			// Interact when the toggle is turned off.
			activePane.Mode = isChecked ? MindFusion.Diagramming.Wpf.Behavior.Pan : MindFusion.Diagramming.Wpf.Behavior.Interact;
			return Task.FromResult(0);
		}

		protected internal override void OnUpdate()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (activePane == null)
				return;

			IsChecked = activePane.Mode == MindFusion.Diagramming.Wpf.Behavior.Pan;

		}

		protected internal override void OnClick()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			// Clicking in Pan mode returns to Interact. In any other mode it switches to Pan.
			if (activePane.Mode != MindFusion.Diagramming.Wpf.Behavior.Pan)
			{
				activePane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Pan, null);
			}
			else
			{
				activePane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Interact, null);
			}

		}
	}


	/// <summary>
	/// Toggle between the RubberBandSelect and Interact modes of the active ModelBuilder pane.
	/// </summary>
	internal class SelectMode : Internal.Core.CommonControls.Ribbon.ToggleButtonBase
	{
		public SelectMode() { }
		public override Task<bool?> QueryAsync()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (null == activePane)
				return Task.FromResult<bool?>(null);
			return Task.FromResult<bool?>(activePane.Mode == MindFusion.Diagramming.Wpf.Behavior.RubberBandSelect);
		}

		public override Task ApplyAsync(bool isChecked)
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			activePane.Mode = isChecked ? MindFusion.Diagramming.Wpf.Behavior.RubberBandSelect : MindFusion.Diagramming.Wpf.Behavior.Interact;
			return Task.FromResult(0);
		}

		protected internal override void OnUpdate()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (activePane == null)
				return;

			IsChecked = activePane.Mode == MindFusion.Diagramming.Wpf.Behavior.RubberBandSelect;

		}

		protected internal override void OnClick()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			// Clicking in RubberBandSelect mode returns to Interact. In any other mode it switches
			// to RubberBandSelect.
			if (activePane.Mode != MindFusion.Diagramming.Wpf.Behavior.RubberBandSelect)
			{
				activePane.SetMode(MindFusion.Diagramming.Wpf.Behavior.RubberBandSelect, null);
			}
			else
			{
				activePane.SetMode(MindFusion.Diagramming.Wpf.Behavior.Interact, null);
			}

		}
	}

	/// <summary>
	/// Shared toggle logic for Lock and Unlock. _lockAction is true for Lock and false for Unlock,
	/// and it decides which lock state counts as checked.
	/// </summary>
	internal class LockBase : Internal.Core.CommonControls.Ribbon.ToggleButtonBase
	{
		bool _lockAction;
		public LockBase(bool action) { _lockAction = action; }
		public override Task<bool?> QueryAsync()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (null == activePane)
				return Task.FromResult<bool?>(null);
			// Asks the pane whether all elements are in this button's lock state, and returns null
			// when no ModelBuilder pane is active.
			return activePane.AllElementsLockStateAsync(_lockAction);
		}

		public override Task ApplyAsync(bool isChecked)
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			// Checking applies this button's action and unchecking applies the opposite. With no
			// pane, an already completed task is returned.
			return activePane?.SetElementLockStateAsync(isChecked ? _lockAction : !_lockAction) ?? Task.FromResult(0);

		}

		protected internal override void OnUpdate()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			if (activePane == null)
				return;
			IsChecked = activePane.AllElementsLockState(_lockAction);

		}

		protected internal override void OnClick()
		{
			var activePane = FrameworkApplication.Panes.ActivePane as ModelBuilderPaneViewModel;
			// Clicking flips the state without awaiting the call. For example, a checked Lock
			// calls SetElementLockStateAsync(false), and an unchecked Lock calls it with true.
			activePane?.SetElementLockStateAsync(IsChecked == true ? !_lockAction : _lockAction);
		}
	}

	/// <summary>
	/// Checked when every element is locked.
	/// </summary>
	internal sealed class Lock : LockBase
	{
		public Lock() : base(true) { }
	}

	/// <summary>
	/// Checked when every element is unlocked, and its click applies the reverse of Lock.
	/// </summary>
	internal sealed class Unlock : LockBase
	{
		public Unlock() : base(false) { }
	}
}
