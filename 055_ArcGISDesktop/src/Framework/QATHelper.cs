/*
 * Keeps the ribbon's quick access toolbar in line with stored state. The toolbar is stored as a
 * ';'-separated list of control names or two-part '|' tags, or as "empty" when it shows nothing.
 * It is rebuilt by creating one element per entry. The stored list comes from a registry value,
 * from the application's configuration manager if it has one, or from user settings. A shared
 * property set carries date stamps, so Init reloads the toolbar or reconfigures the ribbon when a
 * newer stamp has been posted. _isQATLoaded stays false until a load finishes, and saving is
 * skipped until then.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Bars;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Representations;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Wrappers;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.DAML;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Framework
{
	internal class QATHelper
	{
		/// <summary>
		/// Created on first use by the CustomizationWriter property, which also fills _configPath;
		/// SaveQATItems saves the config to that path.
		/// </summary>
		private CustomizationWriter _writer;
		private string _configPath;
		/// <summary>
		/// Set only at the end of a load; LoadQAT will not load again once it is set, and
		/// SaveQATItems does nothing while it is false.
		/// </summary>
		private bool _isQATLoaded;
		private InterApplicationPropertySet _customizePropSet;

		/// <summary>
		/// Times of the last toolbar and ribbon updates this instance has seen; Init acts only on
		/// stamps newer than these, so stamps posted before construction are ignored.
		/// </summary>
		private DateTime _qatDateUpdated = DateTime.Now;
		private DateTime _qatRibbonUpdated = DateTime.Now;
		public QATHelper(InterApplicationPropertySet propSet)
		{
			_customizePropSet = propSet;
		}

		/// <summary>
		/// Polls the shared property set. A QAT stamp that fails to parse becomes the current time,
		/// which is normally later than _qatDateUpdated, so the toolbar is still reloaded from the
		/// registry.
		/// </summary>
		internal void Init()
		{
			string qatDate = GetQATCommandsDateStamp();
			try
			{
				//if there is a datestamp on the property set, compare with the current qat update date 
				//if there is a difference we apply the new qat
				if (!string.IsNullOrEmpty(qatDate))
				{
					DateTime newqatDate = DateTime.Now;
					try
					{
						newqatDate = Convert.ToDateTime(qatDate);
					}
					catch { };
					if (newqatDate > _qatDateUpdated)
					{
						string newQAT = IACReadQATFromRegistry();
						LoadQATFromString(newQAT);
						_qatDateUpdated = DateTime.Now;
					}
				}

				//if there is a datestamp on the property set, apply the changes to the config ribbon
				string ribbonDate = _customizePropSet?.GetPropertyValue("Ribbon_DateStamp");
				// Unlike the QAT stamp, a ribbon stamp that can't be parsed throws into the catch
				// below, which also skips the location step.
				if (!string.IsNullOrEmpty(ribbonDate) && Convert.ToDateTime(ribbonDate) > _qatRibbonUpdated)
				{
					FrameworkApplication.Reconfigure(null);
					_qatRibbonUpdated = DateTime.Now;
				}

				var qatlocation = _customizePropSet?.GetPropertyValue("QuickAccessToolBarLocation");
				// "None" or a missing value leaves the location as it is; any value other than
				// "Below" puts the toolbar above.
				if (!string.IsNullOrEmpty(qatlocation) && qatlocation != "None")
				{
					if (qatlocation == "Below")
					{
						FrameworkWindow.Current.NewRibbon.QuickAccessToolBarLocation = RibbonQuickAccessToolBarLocation.Below;
					}
					else
					{
						FrameworkWindow.Current.NewRibbon.QuickAccessToolBarLocation = RibbonQuickAccessToolBarLocation.Above;
					}
				}
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, ex.Message);
			}
		}

		/// <summary>
		/// Turns each QAT customization record into a toolbar item with its checked state, then
		/// applies the defaults; with no records it returns before SetDefaultQAT.
		/// </summary>
		internal void LoadQuickAccessToolbar()
		{
			//load saved qat items from config
			var qatCommands = FrameworkApplication.CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeQuickAccessToolbar);
			if (qatCommands == null || qatCommands.Count == 0)
				return;

			foreach (var qatCommand in qatCommands)
			{
				if (qatCommand.Value is QuickAccessToolbarRecord qatRecord)
				{
					var qatItem = new QuickAccessItem
					{
						refID = qatCommand.Value.ID,
						isChecked = qatRecord.IsChecked
					};
					FrameworkApplication.AddQATItem(qatItem);
				}
			}

			FrameworkApplication.SetDefaultQAT();
		}

		internal void LoadQAT()
		{
			//load custom items added in qat
			if (!_isQATLoaded)
			{
				LoadQATItems();
			}
		}

		/// <summary>
		/// With no configuration manager, the toolbar string, position, minimized, simplified and
		/// caption states go to user settings, and the config file is saved; caption state is
		/// updated only when the toolbar is below the ribbon. With a configuration manager, only
		/// the string, position and minimized state are written through it.
		/// </summary>
		internal void SaveQATItems()
		{
			if (!_isQATLoaded)
				return;

			var qatElements = QATtoString();
			RibbonQuickAccessToolBarLocation rbLocation = FrameworkWindow.Current.NewRibbon.QuickAccessToolBarLocation;
			//save to registry
			FrameworkApplication app = Application.Current as FrameworkApplication;
			if (app.ConfigurationManager == null)
			{
				try
				{
					Properties.Settings.Default.QATSetting = qatElements;
					Properties.Settings.Default.QATPositionBars = (int)rbLocation;
					Properties.Settings.Default.IsRibbonMinimized = FrameworkWindow.Current.NewRibbon.IsMinimized;
					Properties.Settings.Default.IsRibbonSimplified = FrameworkWindow.Current.NewRibbon.LayoutMode == RibbonLayoutMode.Simplified;
					if (rbLocation == RibbonQuickAccessToolBarLocation.Below)
					{
						if (FrameworkWindow.Current.NewRibbon.AllowLabelsOnQuickAccessToolBar)
						{
							Properties.Settings.Default.QatCaptionsOn = true;
						}
						else
						{
							Properties.Settings.Default.QatCaptionsOn = false;
						}
					}
					Properties.Settings.Default.Save();
					CustomizationWriter.Save(_configPath);
				}
				catch (Exception ex)
				{
					EventLog.Write(EventLog.EventType.Error, ex.Message);
				}
			}
			else
			{
				app.ConfigurationManager.WriteXML(qatElements, (int)rbLocation, FrameworkWindow.Current.NewRibbon.IsMinimized);
			}
		}

		internal string QATtoString()
		{
			//store the elements by names
			var rb = FrameworkWindow.Current.NewRibbon.QuickAccessToolBarContent as RibbonQuickAccessToolBar;

			//if there is no items in the qat,store an empty string so the default qat will be ignored
			if (rb?.Items.Count == 0)
				return "empty";

			var sb = new StringBuilder();
			foreach (object obj in rb.Items)
			{
				var c = obj as FrameworkElement;
				if (c == null)
					continue;

				//names will be null for the bar buttons created based on the customized elements
				//we need to get the id from the tag
				if (!string.IsNullOrEmpty(c.Name))
					sb.Append($"{c.Name}");
				else
				{
					string tag = c.Tag is string ? (string)c.Tag : "";
					if (!string.IsNullOrEmpty(tag))
					{
						//id will be inside the first split
						string[] parts = tag.Split('|');
						if (parts.Length == 2)
							sb.Append($"{tag}");
					}
				}
				// An element with neither a name nor a two-part tag still adds a ';', which
				// RemoveEmptyEntries drops on load; a named button plus a "backstageID|x" item
				// gives "btnA;backstageID|x;".
				sb.Append(';');
			}
			return sb.ToString();

		}

		internal bool IsQatImported { get; set; }

		/// <summary>
		/// Being async void, it returns to its caller at the first await, while items are still
		/// added in list order; _isQATLoaded stays false until the last one is done.
		/// </summary>
		internal async void LoadQATFromString(string qatElements)
		{
			if (string.IsNullOrEmpty(qatElements))
				return;

			_isQATLoaded = false;

			var bar = FrameworkWindow.Current.NewRibbon.QuickAccessToolBarContent as RibbonQuickAccessToolBar;
			if (bar == null)
				return;

			if (qatElements != "empty")
			{
				string[] items = qatElements.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				// Current items are cleared only when there is at least one entry; "empty" skips
				// this block and leaves them in place.
				if (items.Length > 0)
					bar.Items.Clear();

				for (int i = 0; i < items.Length; i++)
				{
					var element = await CreateQATElement(items[i]);
					if (element != null)
						bar.Items.Add(element);
				}
			}

			_isQATLoaded = true;
		}

		/// <summary>
		/// Two-part IDs become backstage items when the first part is "backstageID", and property
		/// page items otherwise. The two search-control IDs give null, so they are never placed.
		/// Registered commands are built from their representation, and any other ID as a custom
		/// command element. Name is set to the ID so QATtoString and RemoveItem can match it later.
		/// </summary>
		internal async Task<FrameworkElement> CreateQATElement(string ctrlID)
		{
			var split = ctrlID.Split('|');
			if (split.Length == 2)
			{
				if (split[0] == "backstageID")
					return FrameworkWindow.Current.CreateBackstageItem(split[1], true);
				else
					return FrameworkWindow.Current.CreatePropertyPageItem(split[0], split[1], true);
			}

			if (ctrlID == "tellMeCtrl" || ctrlID == "esri_core_CommandSearchControl")
				return null;

			var app = Application.Current as FrameworkApplication;
			var cmdRepresentation = app.GetCmdRepresentation(ctrlID);
			FrameworkElement ctrl = null;
			if (cmdRepresentation == null)
			{
				ctrl = await FrameworkWindow.Current.CreateCustomCommandElement(ctrlID, true);
				if (ctrl == null)
					return null;
				ctrl.Name = ctrlID;
			}
			else
			{
				ctrl = FrameworkWindow.Current.CreateElement(cmdRepresentation, true);
				FrameworkWindow.Current.BindControl(ctrl, false, true);
				if (ctrl == null)
					return null;
				ctrl.Name = cmdRepresentation.ID;
			}
			return ctrl;
		}

		/// <summary>
		/// Handles only buttons whose Tag is a DelegateWrapper with a Record. The record ID is
		/// matched case-insensitively against the custom command list, and the first match is
		/// written as a custom element; the optional collection gets a command only if that write
		/// returns non-null.
		/// </summary>
		internal async Task AddCustomCommandRecordToQAT(BarButton b, ObservableCollection<ICustomizeItem> qatCommands = null)
		{
			if (!(b.Tag is DelegateWrapper))
				return;

			Record cmdRecord = (b.Tag as DelegateWrapper).Record as Record;
			if (cmdRecord == null)
				return;

			//we need to get the command help extended properties, so we will use the custom commands in tell me search instead of using the record
			string recID = cmdRecord.ID;
			var customCmds = await TellMeHelper.GetCustomCmdsList();
			foreach (var cmd in customCmds)
			{
				if (cmd == null)
					continue;

				if (string.Compare(recID, cmd.ID, true) == 0)
				{
					if(this.CustomizationWriter.CreateCustomElement(cmd.ID, cmd.Caption, cmd.SmallImagePath, cmd.LargeImagePath,
					cmd.Tooltip, cmd.DisabledTooltip, cmd.HelpContextID, cmd.Args,
					cmd.ExtendedCaption, cmd.AssemblyPath, cmd.ClassName) == null)
						break;

					if (qatCommands != null)
						qatCommands.Add(new ArcGIS.Desktop.Internal.Framework.Controls.Command(cmdRecord, false));

					break;
				}

			}
		}

		internal void SetRibbonDateStamp()
		{
			DateTime currentime = DateTime.Now;
			// The posted string has no fractional seconds, so it parses back no later than
			// currentime; Init in this instance then does not reapply its own change.
			_customizePropSet.PostProperty("Ribbon_DateStamp", currentime.ToString());
			_qatRibbonUpdated = currentime;
		}

		internal void SetQATDateStamp()
		{
			DateTime currentime = DateTime.Now;
			_customizePropSet.PostProperty("QAT_DateStamp", currentime.ToString());
			_qatDateUpdated = currentime;
		}
		
		private string GetQATCommandsDateStamp()
		{
			return _customizePropSet?.GetPropertyValue("QAT_DateStamp");
		}

		/// <summary>
		/// Order matters. Ribbon state is restored first. Then the saved string is chosen: the
		/// registry if a QAT stamp exists, else the configuration manager, else settings. Next,
		/// every default item becomes a common item. Last, the saved string replaces the visible
		/// items.
		/// </summary>
		private async void LoadQATItems()
		{
			var bar = FrameworkWindow.Current.NewRibbon.QuickAccessToolBarContent as RibbonQuickAccessToolBar;
			if (bar == null)
				return;

			//possible qat loaded from configs
			List<QuickAccessItem> qatItemsFromConfig = null;
			FrameworkApplication app = Application.Current as FrameworkApplication;
			if (app.ConfigurationManager == null)
			{
				if (Properties.Settings.Default.IsRibbonMinimized)
				{
					FrameworkWindow.Current.NewRibbon.IsMinimized = true;
				}
				if (Properties.Settings.Default.IsRibbonSimplified)
				{
					FrameworkWindow.Current.NewRibbon.LayoutMode = RibbonLayoutMode.Simplified;
					FrameworkWindow.Current.NewRibbon.UserInterfaceDensity = QuaneniaSoftware.Windows.Themes.UserInterfaceDensity.Compact;
				}

				if (Properties.Settings.Default.QatCaptionsOn)
				{
					FrameworkWindow.Current.NewRibbon.AllowLabelsOnQuickAccessToolBar = true;
				}
				else
				{
					FrameworkWindow.Current.NewRibbon.AllowLabelsOnQuickAccessToolBar = false;
				}
			}
			else
			{
				if (app.ConfigurationManager.IsRibbonCollapsed)
				{
					FrameworkWindow.Current.NewRibbon.IsMinimized = true;
				}

				//if there are qat items inside the config, use them as the default qat items
				var items = app.ConfigurationManager.OnCreateQuickAccessToolbar();
				if (items != null)
				{
					qatItemsFromConfig = new List<QuickAccessItem>();
					foreach (var item in items)
					{
						var qatItem = new QuickAccessItem();
						qatItem.refID = item.Item1;
						qatItem.isChecked = item.Item2;
						qatItemsFromConfig.Add(qatItem);
					}
					FrameworkApplication.SetDefaultQAT(qatItemsFromConfig);
				}
			}
			string qatElements = string.Empty;
			//check whether date stamp exists in the property set
			if (!string.IsNullOrEmpty(GetQATCommandsDateStamp()))
			{
				//read from registry
				qatElements = IACReadQATFromRegistry();
			}
			else if (app.ConfigurationManager != null)
			{
				qatElements = app.ConfigurationManager.QatCommandIDs;
			}
			else
			{
				qatElements = Properties.Settings.Default.QATSetting;
			}

			_qatDateUpdated = DateTime.Now;

			//load command recods
			List<QuickAccessItem> qatItems = null;
			// Defaults from the configuration manager take precedence over
			// FrameworkApplication.GetQATItems().
			if (qatItemsFromConfig != null)
				qatItems = qatItemsFromConfig;
			else
				qatItems = FrameworkApplication.GetQATItems();

			//load qat items from settings (first for the plugin qat)
			if (qatItems != null)
			{
				foreach (var item in qatItems)
				{
					var element = await CreateQATElement(item.refID);
					if (element != null)
					{
						// The same element goes into CommonItems and, when it is checked and no
						// toolbar is saved, into Items too.
						bar.CommonItems.Add(element);
						//there is no qat saved, create the qat based on the custom command records
						if (item.isChecked && string.IsNullOrEmpty(qatElements))
						{
							bar.Items.Add(element);
						}
					}
				}
			}

			if (!string.IsNullOrEmpty(qatElements) && qatElements != "empty")
			{
				string[] items = qatElements.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				// The saved list replaces the checked defaults; a string of only separators splits
				// to nothing and keeps them.
				if (items.Length > 0 && bar != null && bar.Items.Count > 0)
					bar.Items.Clear();

				for (int i = 0; i < items.Length; i++)
				{
					var element = await CreateQATElement(items[i]);
					if (element != null)
						bar.Items.Add(element);
				}
			}

			_isQATLoaded = true;
		}

		internal string IACReadQATFromRegistry()
		{
			// Returns "" when the key is missing and null when the key has no such value; callers
			// testing IsNullOrEmpty treat both as no saved toolbar.
			string qatst = "";
			var regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Settings");
			if (regkey != null)
			{
				qatst = regkey.GetValue("IACQAT") as string;
				regkey.Close();
			}
			return qatst;
		}

		internal void IACWriteQATToRegistry()
		{
			//store the elements by names
			string qatst = QATtoString();
			// Opened writable; nothing is written if the settings key does not already exist.
			var regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey($@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Settings", true);
			if (regKey != null)
			{
				regKey.SetValue("IACQAT", qatst);
				regKey.Close();
			}
		}

		private CustomizationWriter CustomizationWriter
		{
			get
			{
				if (_writer == null)
				{
					FrameworkApplication app = Application.Current as FrameworkApplication;
					var doc = app.GetAppConfig(out _configPath);
					_writer = new CustomizationWriter(doc);
				}
				return _writer;
			}
		}

		/// <summary>
		/// Matches on Name only, as set by CreateQATElement, and removes just the first match.
		/// </summary>
		internal void RemoveItem(string id)
		{
			var bar = FrameworkWindow.Current.NewRibbon.QuickAccessToolBarContent as RibbonQuickAccessToolBar;
			FrameworkElement element = null;
			foreach (object obj in bar.Items)
			{
				var c = obj as FrameworkElement;
				if (c != null && c.Name == id)
				{
					element = c;
					break;
				}
			}
			if (element != null)
				bar.Items.Remove(element);
		}
	}
}
