using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Themes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Wrappers;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Shortcuts;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using TextBlock = System.Windows.Controls.TextBlock;
using ToolTipService = System.Windows.Controls.ToolTipService;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Framework.Controls
{
	/// <summary>
	/// Tooltips; adds additional functionality to Tooltips 
	/// </summary>
	internal static class ScreenTipHandler
	{
		/// <summary>
		/// Creates the screen tip based on the tooltip info identified in the framework element's data context or as a child of the framework elemtn (ie RibbonTab) and the
		/// command wrapper
		/// </summary>
		/// <param name="control"></param>
		/// <param name="cmdWrapper"></param>
		/// <param name="subscribeToOpening"></param>
		internal static void CreateScreenTip(FrameworkElement control, CommandWrapper cmdWrapper, bool subscribeToOpening = false)
		{
			// Content is not built here; UpdateTip fills the header, body and footer when the tip
			// opens, reading the wrapper stored on the tip.
			if (cmdWrapper == null || control == null)
				return;

			//if the command wrapper doesn't have any tooltip defined then don't do anything
			if (String.IsNullOrEmpty(cmdWrapper.Tooltip) && String.IsNullOrEmpty(cmdWrapper.TooltipHeading))
				return;

			var tip = new ProScreenTip();
			tip.CmdWrapper = cmdWrapper;
			tip.HelpUri = cmdWrapper.HelpUri;
			control.ToolTip = tip;
		}

		/// <summary>
		/// Creates the screen tip based on the given title, text and image.
		/// </summary>
		/// <param name="control"></param>
		/// <param name="title"></param>
		/// <param name="text"></param>
		/// <param name="image"></param>
		/// <param name="helpContextID"></param>
		internal static void CreateScreenTip(FrameworkElement control, String title, string text, ImageSource image, Uri helpContextID = null)
		{
			if (String.IsNullOrEmpty(text) || control == null)
				return;

			// No CmdWrapper is set, so UpdateTip falls back to the element's DataContext wrapper.
			// If there is none, only the footer is rebuilt and this header and text stay.
			ProScreenTip tip = new ProScreenTip();
			tip.Content = text;
			tip.Header = title;
			tip.ImageSource = image;
			tip.HelpUri = helpContextID;
			control.ToolTip = tip;
		}

		/// <summary>
		/// Updates the tooltip - bound to tooltip open event to update the data context on the proscreen tip
		/// </summary>
		/// <param name="screenTip"></param>
		/// <param name="sender"></param>
		internal static void UpdateTip(object sender, ProScreenTip screenTip)
		{
			var framworkelement = sender as FrameworkElement;
			if (framworkelement != null)
			{
				// A null tip means it is read from the element's ToolTip. A tooltip that is not a
				// ProScreenTip is left untouched.
				if (screenTip == null)
					screenTip = ToolTipService.GetToolTip(framworkelement) as ProScreenTip;
				if (screenTip != null)
				{
					CommandWrapper cmdWrapper = screenTip.CmdWrapper as CommandWrapper;
					if (cmdWrapper == null)
						cmdWrapper = framworkelement.DataContext as CommandWrapper;
					// A palette shows its default item. If DefaultItem is set but is not a
					// CommandWrapper, cmdWrapper becomes null and only the footer is rebuilt.
					if (cmdWrapper is PaletteWrapper)
					{
						var p = (PaletteWrapper)cmdWrapper;
						if (p.DefaultItem != null)
							cmdWrapper = p.DefaultItem as CommandWrapper; //check the default item wrapper if main is a palette wrapper.
					}
					if (cmdWrapper != null)
					{
						String title;
						if (string.IsNullOrEmpty(cmdWrapper.TooltipHeading))
						{
							title = cmdWrapper.Caption;
						}
						else
						{
							title = cmdWrapper.TooltipHeading;
						}
						// Outside modal mode, the shortcut step below replaces this header with
						// TooltipHeading, so the Caption fallback only survives while modal.
						screenTip.Header = title;

						//get the tooltip to show - if we have an image show it in a new column by the fool tip
						var img = cmdWrapper.TooltipImage;
						if (img != null)
						{
							//the tool tip contains a grid control - 2 cols 
							//   1st col has the Image
							//   2nd col has the text block
							var toolTipGrid = new Grid();
							var toolTipGridCol0 = new ColumnDefinition();
							var toolTipGridCol1 = new ColumnDefinition();
							// A 1*:2* split gives the image a third of the width and the text two
							// thirds.
							toolTipGridCol0.Width = new GridLength(1, GridUnitType.Star);
							toolTipGridCol1.Width = new GridLength(2, GridUnitType.Star);
							toolTipGrid.ColumnDefinitions.Add(toolTipGridCol0);
							toolTipGrid.ColumnDefinitions.Add(toolTipGridCol1);

							//set up the text block
							var txt = new TextBlock();
							txt.TextWrapping = TextWrapping.Wrap;
							txt.VerticalAlignment = VerticalAlignment.Top;
							txt.Text = cmdWrapper.Tooltip;
							//set up the image
							var tooltipImg = new Image();
							tooltipImg.Source = img;
							// The right margin of 8 keeps the image off the text column.
							tooltipImg.Margin = new Thickness(0, 0, 8, 0);
							Grid.SetColumn(tooltipImg, 0);
							Grid.SetColumn(txt, 1);
							toolTipGrid.Children.Add(tooltipImg);
							toolTipGrid.Children.Add(txt);
							screenTip.Content = toolTipGrid;
						}
						else
						{
							screenTip.Content = cmdWrapper.Tooltip;
						}

						AddFooter(sender, screenTip, cmdWrapper);
					}
					else
					{
						AddFooter(sender, screenTip, null);
					}

					// Dont add keyboard shortcut to tooltip if we are in modal mode (ie dialog open), except for RadialMenuItems
					if (sender is RadialMenuItem || !ComponentDispatcher.IsThreadModal)
						UpdateTooltipWithShortcut(screenTip, cmdWrapper);
				}
			}
		}

		/// <summary>
		/// Add footer - ie different content appended to the tooltip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="screenTip"></param>
		/// <param name="cmdWrapper"></param>
		private static void AddFooter(object sender, ProScreenTip screenTip, CommandWrapper cmdWrapper)
		{
			bool hasContent = false;
			//add footer info
			var footerGrid = new Grid();
			var footerGridCol0 = new ColumnDefinition();
			var footerGridCol1 = new ColumnDefinition();
			footerGridCol0.Width = GridLength.Auto;
			footerGridCol1.Width = new GridLength(2, GridUnitType.Star);
			footerGrid.ColumnDefinitions.Add(footerGridCol0);
			footerGrid.ColumnDefinitions.Add(footerGridCol1);

			// The fixed row layout is 0 ID, 1 separator, 2 disabled title, 3 disabled message, 4
			// separator, 5 help. Row 5 keeps the default star height.
			var row0 = new RowDefinition();
			var row1 = new RowDefinition();
			var row2 = new RowDefinition();
			var row3 = new RowDefinition();
			var row4 = new RowDefinition();

			var row5 = new RowDefinition();
			row0.Height = GridLength.Auto;
			row1.Height = GridLength.Auto;
			row2.Height = GridLength.Auto;
			row3.Height = GridLength.Auto;
			row4.Height = GridLength.Auto;


			footerGrid.RowDefinitions.Add(row0);
			footerGrid.RowDefinitions.Add(row1);
			footerGrid.RowDefinitions.Add(row2);
			footerGrid.RowDefinitions.Add(row3);
			footerGrid.RowDefinitions.Add(row4);
			footerGrid.RowDefinitions.Add(row5);

			//check for ID text
			if (!FrameworkApplication.TestMode && FrameworkWindow.Current.ShowIdOnTooltip)
			{
				var id = new TextBlock();
				id.TextWrapping = TextWrapping.Wrap;
				id.VerticalAlignment = VerticalAlignment.Top;
				string stringid = "";
				if (cmdWrapper == null)
				{
					var mnuItem = sender as ProMenuItem;
					if (mnuItem != null && !string.IsNullOrEmpty(mnuItem.DamlID))
					{
						stringid = mnuItem.DamlID;
					}
					else
					{
						var fe = sender as FrameworkElement;
						if (fe != null)
						{
							var datactx = fe.DataContext as IGalleryItemInfo;
							if (datactx != null)
								stringid = datactx.EueiID;
						}
					}
				}
				else
					stringid = cmdWrapper.ID; //useful for debugging

				if (!string.IsNullOrEmpty(stringid))
				{
					id.Text = string.Format(Resources.ID, stringid);
					Grid.SetRow(id, 0);
					Grid.SetColumnSpan(id, 2);
					footerGrid.Children.Add(id);
					hasContent = true;
				}
			}

			//add the disabled message if needed
			bool enabled = true;
			string disabledMsg = "";
			// Without a wrapper, the element's IsEnabled and the tip's own DisabledText decide the
			// disabled section.
			if (cmdWrapper == null)
			{
				//Override the enabled and disabled text, if the tooltip is bound to a framework element
				var fe = sender as FrameworkElement;
				if (fe != null)
				{
					enabled = fe.IsEnabled;
					disabledMsg = screenTip?.DisabledText;
				}
			}
			else
			{
				enabled = cmdWrapper.Enabled;
				disabledMsg = cmdWrapper.DisabledTooltip;
			}

			bool forceDisplay = false;
			if (screenTip != null)
			{
				forceDisplay = screenTip.ShowDisabledText;
			}
			// ShowDisabledText shows the message even while enabled. An empty message never shows
			// the section.
			if ((!enabled || forceDisplay) && !String.IsNullOrEmpty(disabledMsg))
			{
				// The separator is added only when the ID row sits above it.
				if (hasContent)
				{
					//include a separatorline
					var rect = new System.Windows.Shapes.Rectangle();
					rect.Margin = new Thickness(-3, 6, -3, 3);//Create some space above and below
					rect.Height = 1;
					rect.Fill = Application.Current.TryFindResource(AssetResourceKeys.RibbonSeparatorBackgroundNormalBrushKey) as Brush;
					Grid.SetRow(rect, 1);
					Grid.SetColumnSpan(rect, 2);
					footerGrid.Children.Add(rect);
				}
				var disabled1 = new TextBlock();
				disabled1.TextWrapping = TextWrapping.Wrap;
				disabled1.VerticalAlignment = VerticalAlignment.Top;
				disabled1.Text = Resources.UIScreenTipDisabledTitle;
				disabled1.FontWeight = FontWeights.Bold;

				var disabled2 = new TextBlock();
				disabled2.TextWrapping = TextWrapping.Wrap;
				disabled2.VerticalAlignment = VerticalAlignment.Top;
				disabled2.Text = disabledMsg;
				disabled2.FontStyle = FontStyles.Italic;

				Grid.SetRow(disabled1, 2);
				Grid.SetColumnSpan(disabled1, 2);
				Grid.SetRow(disabled2, 3);
				Grid.SetColumnSpan(disabled2, 2);
				footerGrid.Children.Add(disabled1);
				footerGrid.Children.Add(disabled2);
				hasContent = true;
			}

			//check for help link
			if (screenTip.HelpUri != null)
			{
				// The separator is drawn only when an ID row or disabled section precedes the help
				// row.
				if (hasContent)
				{
					//include a separatorline
					var rect = new System.Windows.Shapes.Rectangle();
					rect.Margin = new Thickness(-3, 6, -3, 3);//Create some space above and below
					rect.Height = 1;
					rect.Fill = Application.Current.TryFindResource(AssetResourceKeys.RibbonSeparatorBackgroundNormalBrushKey) as Brush;
					Grid.SetRow(rect, 4);
					Grid.SetColumnSpan(rect, 2);
					footerGrid.Children.Add(rect);
				}
				var f1 = new TextBlock();
				f1.TextWrapping = TextWrapping.Wrap;
				f1.VerticalAlignment = VerticalAlignment.Top;
				f1.Text = Resources.F1Help;
				f1.FontWeight = FontWeights.Bold;
				var imgsource = System.Windows.Application.Current.Resources["DialogQuestionAlert16"] as ImageSource;
				var imgF1 = new Image();
				imgF1.Source = imgsource;
				imgF1.Height = 16;
				imgF1.Width = 16;
				imgF1.Margin = new Thickness(0, 0, 8, 0);

				// The help icon is mirrored when help text flows right to left.
				if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.HelpFlowDirection == FlowDirection.RightToLeft)
				{
					imgF1.FlowDirection = FlowDirection.RightToLeft;
				}

				Grid.SetColumn(imgF1, 0);
				Grid.SetColumn(f1, 1);
				Grid.SetRow(imgF1, 5);
				Grid.SetRow(f1, 5);
				footerGrid.Children.Add(imgF1);
				footerGrid.Children.Add(f1);
				hasContent = true;
			}

			// With no footer content and no disabled message, any existing footer is kept as is.
			if (hasContent)
			{
				screenTip.Footer = footerGrid;
			}
			else
			{
				//if the footer contains the disabled text, and the item is enabled - remove the footer element
				//   note, if the disabled text is displayed in the status bar, the footer element will not contain the disabled text....
				if (!String.IsNullOrEmpty(disabledMsg))
					screenTip.Footer = null;
			}
		}

		/// <summary>
		/// Updates the given tooltip and adds the keyboard shortcut.
		/// </summary>
		/// <param name="screenTip">The screen tip.</param>
		/// <param name="wrapper">The wrapper.</param>
		private static void UpdateTooltipWithShortcut(ProScreenTip screenTip, CommandWrapper wrapper)
		{
			// Update shortcut string
			Pane pane = FrameworkApplication.Panes.ActivePane;
			if (pane != null)
			{
				// Shortcut tables are rebuilt only when the pane reports a state change. Otherwise
				// the current tables are reused.
				bool statesChanged = pane.HasShortcutStateChanged();

				// Add the active tool first
				CommandWrapper activeTool = FrameworkApplication.ActiveToolWrapper;
				if (activeTool != null)
				{
					// Lookup order is active tool, active pane, active dock pane, then global
					// shortcuts. The first match wins and stops the search.
					if (statesChanged)
						activeTool.SetActiveShortcutTables();

					var list = FrameworkApplication.ShortcutManager.GetShortcutList(activeTool.GetCurrentShortcuts());
					if (UpdateTooltipLocalShortcuts(screenTip, wrapper, list))
						return;
				}

				// Add active pane
				if (statesChanged)
					pane.SetActiveShortcutTables();

				var shortCuts = FrameworkApplication.ShortcutManager.GetShortcutList(pane.GetCurrentShortcuts());
				if (UpdateTooltipLocalShortcuts(screenTip, wrapper, shortCuts))
					return;
			}

			// Add docked pane shortcuts
			var activeWindow = FrameworkApplication.ActiveWindow;
			if (activeWindow is DockPane)
			{
				DockPane dockPane = activeWindow as DockPane;
				if (dockPane.ShortcutRecords != null)
				{
					var shortCuts = FrameworkApplication.ShortcutManager.GetShortcutList(dockPane.ShortcutRecords);
					if (UpdateTooltipLocalShortcuts(screenTip, wrapper, shortCuts))
						return;
				}
			}

			// Add global shortcuts
			if (!UpdateTooltipGlobalShortcuts(screenTip, wrapper))
			{
				// Try to use the heading ... otherwise leave it alone
				if (wrapper != null)
					screenTip.Header = wrapper.TooltipHeading;
			}
		}

		private static bool UpdateTooltipLocalShortcuts(ProScreenTip screenTip, CommandWrapper wrapper, IReadOnlyCollection<ShortCut> shortCuts)
		{
			if (wrapper == null)
				return false;

			// Only the first entry whose CommandRefID equals the wrapper ID is considered.
			foreach (var shortCut in shortCuts)
			{
				if (shortCut.CommandRefID == wrapper.ID)
				{
					// A disabled match ends the search in this list and returns false, so the next
					// scope is still tried.
					if (shortCut.IsDisabled)
						break;

					shortCut.Key.ToString();
					String tooltipString = ConvertScreenTipHeading(shortCut);

					if (String.IsNullOrEmpty(tooltipString))
					{
						tooltipString = shortCut.DisplayString;
					}

					// For example, heading "Pan" with Ctrl+P gives "Pan (Ctrl+P) ", including the
					// trailing space.
					screenTip.Header = wrapper.TooltipHeading + " (" + tooltipString + ") ";
					return true;
				}
			}

			// Each unmatched scope resets the header to TooltipHeading, even when it is empty.
			screenTip.Header = wrapper.TooltipHeading;
			return false;
		}

		private static bool UpdateTooltipGlobalShortcuts(ProScreenTip screenTip, CommandWrapper wrapper)
		{
			if (wrapper == null)
				return false;

			var shortCut = FrameworkApplication.ShortcutManager.GetGlobalShortcut(wrapper.ID);
			if (shortCut == null || shortCut.IsDisabled)
				return false;

			String tooltipString = ConvertScreenTipHeading(shortCut);

			if (String.IsNullOrEmpty(tooltipString))
			{
				tooltipString = shortCut.DisplayString;
			}

			screenTip.Header = wrapper.TooltipHeading + " (" + tooltipString + ") ";
			return true;

		}

		/// <summary>
		/// Builds "modifiers+key", e.g. Control|Shift with A gives "Ctrl+Shift+A". A bare Shift,
		/// Ctrl or Alt marked IsLeftOrRightKey uses the generic resource name instead of the
		/// left-side key name. Any exception falls back to DisplayString.
		/// </summary>
		private static string ConvertScreenTipHeading(ShortCut shortCut)
		{
			try
			{
				var conv = new ModifierKeysConverter();
				var mod = conv.ConvertToString(shortCut.Modifiers);

				string key = KeyMapper.GetStringFromKey(shortCut.Key);

				if (shortCut.Key == Key.LeftShift && shortCut.IsLeftOrRightKey)
				{
					key = Resources.ShortcutsShift;
				}
				else if (shortCut.Key == Key.LeftCtrl && shortCut.IsLeftOrRightKey)
				{
					key = Resources.CtrlKey;
				}
				else if (shortCut.Key == Key.LeftAlt && shortCut.IsLeftOrRightKey)
				{
					key = Resources.AltKey;
				}

				// The assignment to mod only affects the returned value.
				return String.IsNullOrEmpty(mod) ? key : (mod = mod + "+" + key);
			}
			catch
			{
			}

			return shortCut.DisplayString;
		}

		internal static bool TryShowScreenTipContextualHelp(ProScreenTip screenTip)
		{
			if (screenTip == null || screenTip.HelpUri == null)
				return false;

			// OriginalString passes the help topic exactly as it was given, without URI
			// normalization.
			var helpTopic = screenTip.HelpUri.OriginalString;
			(System.Windows.Application.Current as FrameworkApplication).OnShowF1Help(helpTopic);

			return true;
		}
	}
}
