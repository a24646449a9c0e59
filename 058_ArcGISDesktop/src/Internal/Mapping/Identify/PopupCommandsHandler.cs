using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
	/// <summary>
	/// This class implements the command handlers for the popup browser control re: a context menu, buttons, etc.
	/// </summary>
	internal class PopupCommandsHandler
	{
		// common browser commands
		protected RelayCommand _selectAllCmd;
		protected RelayCommand _copyCmd;
		protected RelayCommand _printCmd;
		protected RelayCommand _reloadCmd;
		protected RelayCommand _inspectCmd;
		protected RelayCommand _viewSourceCmd;
		protected RelayCommand _saveAsCmd;

		// commands for options defined in popup media elements
		protected RelayCommand _openImageCmd;
		protected RelayCommand _openPanoramaCmd;

		// custom commands
		protected List<Tuple<string, RelayCommand>> _customCommands;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="infoBrowserProvider">contains infoWindowViewModel (and container info) for verification re: print, graphs, filters, etc.</param>
		/// <param name="browserControl">the WebView2 control</param>
		/// <param name="customCommands">custom commands</param>
		public PopupCommandsHandler(IInfoBrowserProvider infoBrowserProvider, WebViewBrowser browserControl, List<Tuple<string, RelayCommand>> customCommands = null)
		{
			InfoBrowserProvider = infoBrowserProvider;
			BrowserControl = browserControl;
			_customCommands = customCommands;
		}

		public delegate void OnReloadEventHandler(WebViewBrowser browserControl);
		public event OnReloadEventHandler OnReload;

		protected WebViewBrowser BrowserControl { get; set; }

		protected ContextMenu BrowserContextMenu { get; set; }

		protected bool VerifyBrowser
		{
			get
			{
				try
				{
					// Reading CoreWebView2 on a control that is being torn down can throw, so any
					// exception counts as an unusable browser.
					return BrowserControl != null && BrowserControl.IsInitialized && !BrowserControl.Disposed && BrowserControl.CoreWebView2 != null;
				}
				catch(Exception)
				{
					return false;
				}
			}
		}

		protected PopupItemInfo ActiveItem
		{
			get;
			private set;
		}

		protected Dictionary<int, PopupItemInfo> _popupItems = new Dictionary<int, PopupItemInfo>();


		#region Commands

		protected ICommand SelectAllCmd
		{
			get
			{
				if (_selectAllCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_selectAllCmd = new RelayCommand(() => SelectAll());
				}

				return _selectAllCmd;
			}
		}
		/// <summary>
		/// Command to copy the selected text to the system clipboard
		/// </summary>
		protected ICommand CopyCmd
		{
			get
			{
				if (_copyCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_copyCmd = new RelayCommand(() => Copy());
				}

				return _copyCmd;
			}
		}
		/// <summary>
		/// Command to print contents.
		/// </summary>
		protected ICommand PrintCmd
		{
			get
			{
				if (_printCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_printCmd = new RelayCommand(() => Print());
				}

				return _printCmd;
			}
		}
		/// <summary>
		/// Command to reload browser contents
		/// </summary>
		protected ICommand ReloadCmd
		{
			get
			{
				if (_reloadCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_reloadCmd = new RelayCommand(() => Reload());
				}

				return _reloadCmd;
			}
		}
		/// <summary>
		/// Command to open the browser's dev tools
		/// </summary>
		protected ICommand InspectCmd
		{
			get
			{
				if (_inspectCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_inspectCmd = new RelayCommand(() => Inspect());
				}

				return _inspectCmd;
			}
		}
		/// <summary>
		/// Command to view the page source
		/// </summary>
		protected ICommand ViewSourceCmd
		{
			get
			{
				// Page source is opened by sending Ctrl+U to the browser.
				if (_viewSourceCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_viewSourceCmd = new RelayCommand(() => SimulateKeyDown("^u"));
				}

				return _viewSourceCmd;
			}
		}
		/// <summary>
		/// Command to save browser contents
		/// </summary>
		protected ICommand SaveAsCmd
		{
			get
			{
				if (_saveAsCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_saveAsCmd = new RelayCommand(() => SaveAs());
				}

				return _saveAsCmd;
			}
		}

		/// <summary>
		/// Command to open an image
		/// </summary>
		protected ICommand OpenImageCmd
		{
			get
			{
				if (_openImageCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_openImageCmd = new RelayCommand(() => OpenImage());
				}

				return _openImageCmd;
			}
		}
		/// <summary>
		/// Command to open a panorama
		/// </summary>
		protected ICommand OpenPanoramaCmd
		{
			get
			{
				if (_openPanoramaCmd == null)
				{
					// ReSharper disable once ExceptionNotDocumented
					// ReSharper disable once ExceptionNotDocumentedOptional
					_openPanoramaCmd = new RelayCommand(() => OpenPanorama());
				}

				return _openPanoramaCmd;
			}
		}

		#endregion Commands

		public IInfoBrowserProvider InfoBrowserProvider { get; set; }

		#region Methods

		/// <summary>
		/// Select all text in the ui control
		/// </summary>
		protected async void SelectAll()
		{
			await BrowserControl?.CoreWebView2?.ExecuteScriptAsync("document.execCommand('selectAll');");
		}
		/// <summary>
		/// Reload the browser control
		/// </summary>
		protected void Reload()
		{
			if (!VerifyBrowser)
				return;

			// Subscribers are notified before the page reloads.
			OnReload?.Invoke(BrowserControl);

			BrowserControl.CoreWebView2.Reload();
		}
		/// <summary>
		/// Open the browser's dev debug window
		/// </summary>
		protected void Inspect()
		{
			if (!VerifyBrowser)
				return;

			BrowserControl.CoreWebView2.OpenDevToolsWindow();
		}
		/// <summary>
		/// Save the browser contents as an html
		/// </summary>
		protected void SaveAs()
		{
			Utilities.StartOnUIThread(async () => {
				// Any failure in the dialog, script or file write ends the save and is reported
				// to the user.
				try
				{
					if (!VerifyBrowser)
						return;

					// A null, empty or whitespace result ends the save without showing the dialog.
					string html = await BrowserControl.CoreWebView2.ExecuteScriptAsync("document.documentElement.outerHTML");
					if (string.IsNullOrWhiteSpace(html))
						return;

					// ExecuteScriptAsync returns the script result JSON-encoded, so the markup
					// comes back wrapped in quotes. For a 10-character result such as "<p>x</p>"
					// in quotes, start is 1 and end is 8, so the substring keeps the 8 characters
					// between the quotes.
					var start = html.StartsWith(@"""") || html.StartsWith(@"'") ? 1 : 0;
					var end = html.EndsWith(@"""") || html.EndsWith(@"'") ? html.Length - 2 : html.Length - 1;
					// Strips only when a quote was found at either end, so a result without quotes
					// is kept whole.
					if (start > 0 || end < html.Length - 1)
					{
						html = html.Substring(start, end - start + 1);
					}

					// Turns escapes left by the encoding, such as \n and \", back into characters
					// before the file is written.
					html = Regex.Unescape(html);

					var filter = ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
					filter.BrowsingFilesMode = true;
					filter.Name = "html (*.html)";
					filter.FileExtension = "*.html";
					filter.BrowsingFilesMode = true;

					var browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_geojson_file");
					browseEnvironment.Title = "Save As";
					browseEnvironment.IsMultipleSelect = false;
					browseEnvironment.SaveLocation = true;
					browseEnvironment.IsSaveMode = true;
					browseEnvironment.OverwritePrompt = true;
					browseEnvironment.Filter = filter;

					if (BrowseDialog.ShowDialog(browseEnvironment) != true)
						return; // user canceled

					if (string.IsNullOrEmpty(browseEnvironment.SelectedText))
						return;

					var path = browseEnvironment.SelectedText;
					// The dialog has already asked before overwriting (OverwritePrompt), so an
					// existing file is removed without asking again.
					if (File.Exists(path))
					{
						File.Delete(path);
					}

					using (var file = new StreamWriter(path))
					{
						file.Write(html);
					}
				}
				catch (Exception ex)
				{
					System.Windows.MessageBox.Show(ex.Message, "Save As", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			});
		}
		/// <summary>
		/// Call PostKeys methods in the UI thread.
		/// </summary>
		/// <param name="keys"></param>
		protected void SimulateKeyDown(string keys)
		{
			Utilities.StartOnUIThread(() => {
				if (!VerifyBrowser)
					return;

				// SendWait sends keys to the focused window, so the browser must take focus first
				// or the shortcut goes elsewhere.
				BrowserControl.Focus();
				Forms.SendKeys.SendWait(keys);
			}, DispatcherPriority.Normal, true);
		}
		/// <summary>
		/// Open the current image's link
		/// </summary>
		private void OpenLink()
		{
			if (ActiveItem == null || (!ActiveItem.IsImage && !ActiveItem.IsAttachmentImage))
				return;

			PopupUtilities.OpenLink(ActiveItem.Link);
		}
		/// <summary>
		/// Open the current image
		/// </summary>
		private void OpenImage()
		{
			if (ActiveItem == null || (!ActiveItem.IsImage && !ActiveItem.IsAttachmentImage))
				return;

			PopupUtilities.OpenLink(ActiveItem.Source);
		}
		/// <summary>
		/// Open a panorama
		/// </summary>
		private void OpenPanorama()
		{
			if (ActiveItem == null || (!ActiveItem.IsImage && !ActiveItem.IsAttachmentImage))
				return;

			var title = ActiveItem.Title;
			var url = ActiveItem.Source;
			if (string.IsNullOrWhiteSpace(url))
				return;

			PopupUtilities.ShowPanorama(url, title);
		}
		/// <summary>
		/// Event is raised when the context menu closes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		// ReSharper disable once InconsistentNaming
		protected void BrowserContextMenu_Closed(object sender, RoutedEventArgs e)
		{
			// Closing the menu clears the active item, because -1 is not a key in _popupItems
			// unless an item was added under that id.
			SetActiveItem(-1);
		}
		/// <summary>
		/// Set the current active image info based on the element id.
		/// </summary>
		/// <param name="elementId"></param>
		public void SetActiveItem(int elementId)
		{
			// Any id not in _popupItems leaves no active item, which hides Open and Open Panorama
			// and makes the open commands do nothing.
			if (!_popupItems.ContainsKey(elementId))
			{
				ActiveItem = null;
				return;
			}

			ActiveItem = _popupItems[elementId];
		}
		/// <summary>
		/// Clear the browser's media items
		/// </summary>
		public void ClearItems()
		{
			_popupItems.Clear();
			ActiveItem = null;
		}
		/// <summary>
		/// class to save the image data for the element id.
		/// </summary>
		/// <param name="elementId"></param>
		/// <param name="json"></param>
		public void AddItem(int elementId, string json)
		{
			// Adding an item under an existing id replaces the earlier item.
			_popupItems[elementId] = new PopupItemInfo(json);
		}
		/// <summary>
		/// Handle browser's click event
		/// </summary>
		// ReSharper disable once ExceptionNotDocumented
		// ReSharper disable once ExceptionNotDocumentedOptional
		public async void OnItemClick()
		{
			if (ActiveItem == null || (!ActiveItem.IsImage && !ActiveItem.IsAttachmentImage && !ActiveItem.IsAttachment))
				return;

			// attachment
			if (ActiveItem.IsAttachment)
			{
				if (InfoBrowserProvider == null)
					return;

				if (!ActiveItem.Attributes.ContainsKey("id") || !ActiveItem.Attributes.ContainsKey("name"))
					return;

				var oid = ((JsonElement)ActiveItem.Attributes["id"]).GetInt32();
				var name = ((JsonElement)ActiveItem.Attributes["name"]).GetString();
				// A negative id or a blank name opens nothing.
				if (oid < 0 || string.IsNullOrWhiteSpace(name))
					return;

				InfoBrowserProvider.OpenAttachment(oid, name);

				return;
			}

			// we move the clipboard calls to the UI thread before processing the options
			await Utilities.StartOnUIThread(() => {
				// Holding left Ctrl during the click opens the panorama instead of the link or
				// image.
				bool debug = Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftCtrl);
				// debug?
				// yes -> open panorama
				if (debug)
				{
					OpenPanorama();
				}

				// done?
				if (debug)
					return;

				// have link?
				// yes -> open link
				if (!string.IsNullOrWhiteSpace(ActiveItem.Link))
				{
					OpenLink();
					return;
				}

				// open the image
				OpenImage();
			});
		}
		/// <summary>
		/// Print the browser's contents
		/// </summary>
		public void Print()
		{
			// lock scroll
			var messageToPublish = "{\"method\": \"LockScroll\"}";
			// Asks the page to lock scrolling before the print shortcut (Ctrl+Shift+P) is sent.
			BrowserControl?.CoreWebView2?.PostWebMessageAsString(messageToPublish);

			SimulateKeyDown("^+P");
		}
		/// <summary>
		/// Copy the browser's contents to the clip
		/// </summary>
		public async void Copy()
		{
			await BrowserControl?.CoreWebView2?.ExecuteScriptAsync("document.execCommand('copy');");
		}
		/// <summary>
		/// Create and display the browser's context menu
		/// </summary>
		/// <param name="contextMenuHost"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="hasSelection"></param>
		public virtual void ShowContextMenu(FrameworkElement contextMenuHost, int x, int y, bool hasSelection)
		{
			Utilities.StartOnUIThread(() =>
			{
				if (!VerifyBrowser)
					return;

				// add and initialize the context menu if it hasn't been yet
				if (BrowserContextMenu == null)
				{
					// The menu is built only once, so whether Print is included depends on
					// IsPrintEnabled at first display. Later changes to that flag do not add or
					// remove it.
					BrowserContextMenu = new ContextMenu()
					{
						Items = {
							new MenuItem()
							{
								Header = PopupsDockPaneRes.Open,
								Command = OpenImageCmd
							},
							new MenuItem()
							{
								Header = PopupsDockPaneRes.OpenPanorama,
								Command = OpenPanoramaCmd
							},
							new MenuItem()
							{
								Header = PopupsDockPaneRes.Copy,
								Command = CopyCmd
							},
							new MenuItem()
							{
								Header = PopupsDockPaneRes.SelectAll,
								Command = SelectAllCmd
							}
						}
					};

					// Print is offered when there is no view model to ask.
					if (InfoBrowserProvider?.InfoWindowViewModel == null || InfoBrowserProvider.InfoWindowViewModel.IsPrintEnabled)
						BrowserContextMenu.Items.Add(new MenuItem()
						{
							Header = PopupsDockPaneRes.Print,
							Command = PrintCmd
						});

					// dev options
					BrowserContextMenu.Items.Add(new MenuItem() { Header = "Save As", Command = SaveAsCmd });
					BrowserContextMenu.Items.Add(new MenuItem() { Header = "Reload", Command = ReloadCmd });
					BrowserContextMenu.Items.Add(new MenuItem() { Header = "Inspect", Command = InspectCmd });
					BrowserContextMenu.Items.Add(new MenuItem() { Header = "View Source", Command = ViewSourceCmd });

					// custom commands
					if (_customCommands != null)
					{
						foreach (var (header, command) in _customCommands)
						{
							BrowserContextMenu.Items.Add(new MenuItem()
							{
								Header = header,
								Command = command
							});
						}
					}

					// Subscribed only when the menu is created, so the handler is attached once.
					BrowserContextMenu.Closed += BrowserContextMenu_Closed;
				}


				// set up the display states
				var debugEnabled = Utilities.AreDebugKeysEnabled;
				var imageEnabled = ActiveItem != null && (ActiveItem.IsImage || ActiveItem.IsAttachmentImage);

				// show or hide menu items based on the current state
				foreach (var item in BrowserContextMenu.Items)
				{
					var menuItem = item as MenuItem;
					// Every item is assumed to be a MenuItem with a string header.
					var header = (string)menuItem.Header;

					// Items are matched by header text. Print and custom commands are not matched,
					// so they are always visible, and a custom header equal to one of these texts
					// is toggled with it.
					if (header == PopupsDockPaneRes.Copy)
						menuItem.Visibility = hasSelection ? Visibility.Visible : Visibility.Collapsed;
					else if (header == PopupsDockPaneRes.Open || header == PopupsDockPaneRes.OpenPanorama)
						menuItem.Visibility = imageEnabled ? Visibility.Visible : Visibility.Collapsed;
					else if (header == "Save As" || header == "Reload" || header == "Inspect" || header == "View Source")
						menuItem.Visibility = debugEnabled ? Visibility.Visible : Visibility.Collapsed;
				}

				// open the menu
				contextMenuHost.ContextMenu = BrowserContextMenu;
				// Menu bindings resolve against this handler.
				BrowserContextMenu.DataContext = this;
				BrowserContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
				BrowserContextMenu.IsOpen = true;
			});
		}
		/// <summary>
		/// dispose
		/// </summary>
		public void Dispose()
		{
			// After this, VerifyBrowser returns false, so the commands guarded by it do nothing.
			InfoBrowserProvider = null;
			BrowserControl = null;
		}
		#endregion Methods

		/// <summary>
		/// Properties of the currently selected popup image element.
		/// </summary>
		public class PopupItemInfo
		{
			/// <summary>
			/// Constuctor
			/// </summary>
			/// <param name="json">the json popup data</param>
			public PopupItemInfo(string json)
			{
				Json = json;
				Attributes = DeserializeJson(json);
			}
			/// <summary>
			/// the popup json data
			/// </summary>
			public string Json { get; set; }

			/// <summary>
			/// popup content attributes
			/// </summary>
			public IDictionary<string, object> Attributes { get; private set; }
			/// <summary>
			/// Deserialize the json to a dictionary
			/// </summary>
			/// <param name="json"></param>
			/// <returns></returns>
			private static IDictionary<string, object> DeserializeJson(string json)
			{
				// Null or empty JSON gives an empty dictionary, so every type check is false and
				// every string property is empty.
				if (string.IsNullOrEmpty(json))
					return new Dictionary<string, object>();

				try
				{
					// JSON whose root is null yields a null dictionary. Enumerating it throws, and
					// the catch below returns an empty dictionary.
					var dict = JsonSerializer.Deserialize<IDictionary<string, object>>(json);
					foreach (var pair in dict)
					{
						var element = pair.Value as JsonElement?;
						if (element is JsonElement && element.Value.ValueKind == JsonValueKind.Object)
						{
							// Nested objects become dictionaries so that GetAttribute(parent,
							// child) can cast them. Arrays and scalar values stay JsonElement.
							dict[pair.Key] = DeserializeJson(element.Value.ToString());
						}
					}

					return dict;
				}
				catch (Exception)
				{
					// Malformed JSON is treated like empty input rather than failing the caller.
					return new Dictionary<string, object>();
				}
			}

			/// <summary>
			/// Is an image
			/// </summary>
			// ReSharper disable once ExceptionNotDocumented
			public bool IsImage
			{
				get
				{
					// The type comparisons are case-sensitive, so a missing "type" or a different
					// casing matches none of the three kinds.
					return AttributeAsString(GetAttribute("type")) == "image";
				}
			}
			/// <summary>
			/// Is an attachment image
			/// </summary>
			// ReSharper disable once ExceptionNotDocumented
			public bool IsAttachmentImage
			{
				get
				{
					return AttributeAsString(GetAttribute("type")) == "attachmentimage";
				}
			}
			/// <summary>
			/// Is an attachment
			/// </summary>
			// ReSharper disable once ExceptionNotDocumented
			public bool IsAttachment
			{
				get
				{
					return AttributeAsString(GetAttribute("type")) == "attachment";
				}
			}
			/// <summary>
			/// the image's title (if defined)
			/// </summary>
			//  ReSharper disable once ExceptionNotDocumented
			public string Title
			{
				get
				{
					return AttributeAsString(GetAttribute("title"));
				}
			}
			/// <summary>
			/// the image's source
			/// </summary>
			//  ReSharper disable once ExceptionNotDocumented
			public string Source
			{
				get
				{
					// Source and link are read from the nested "data" object, not from the top
					// level.
					return AttributeAsString(GetAttribute("data", "source"));
				}
			}
			/// <summary>
			/// the image's link (if defined)
			/// </summary>
			//  ReSharper disable once ExceptionNotDocumented
			public string Link
			{
				get
				{
					return AttributeAsString(GetAttribute("data", "link"));
				}
			}
			/// <summary>
			/// Get an attribute value
			/// </summary>
			/// <param name="key"></param>
			/// <returns></returns>
			private object GetAttribute(string key)
			{
				if (!Attributes.ContainsKey(key))
					return null;

				return Attributes[key];
			}
			/// <summary>
			/// Get the child attribute value of a parent attribute
			/// </summary>
			/// <param name="parentKey"></param>
			/// <param name="childKey"></param>
			/// <returns></returns>
			private object GetAttribute(string parentKey, string childKey)
			{
				if (!Attributes.ContainsKey(parentKey))
					return null;

				// A parent that is not an object (string, number or array) has no children and
				// gives null.
				var parentAttr = Attributes[parentKey] as IDictionary<string, object>;
				if (parentAttr == null)
					return null;

				if (!parentAttr.ContainsKey(childKey))
					return null;

				return parentAttr[childKey];
			}
			/// <summary>
			/// Convert the attribute value to a string
			/// </summary>
			/// <param name="obj"></param>
			/// <returns></returns>
			private string AttributeAsString(object obj)
			{
				if (obj is JsonElement)
				{
					JsonElement jsonElement = (JsonElement)obj;
					try
					{
						// GetString throws for numbers, booleans and other non-string kinds. Those
						// values, null and nested dictionaries all read as an empty string.
						return jsonElement.GetString();
					}
					catch(Exception) { }
				}

				return string.Empty;
			}
		}
	}
}
