/*
 * Builds the list of paste formats the clipboard offers for the active layout or map view, and on
 * OK pastes the clipboard in the chosen format. Fill runs once from the constructor and fills two
 * parallel lists in step. FormatList holds the display captions bound to the UI. _types holds the
 * matching format key at the same index. SelectedIndex, set by the view, indexes both lists, and
 * Apply reads the key at that index and passes the view to the matching paste routine. Clipboard
 * errors in either step are written to the event log instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class PasteSpecialDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// Format keys parallel to FormatList: entry i is the key for caption i, so every caption
		/// and key must be added together and in the same order.
		/// </summary>
		private List<string> _types;

		private ObservableCollection<string> _formatList;

		private int _selectedIndex;

		private bool? _dialogResult;

		public ObservableCollection<string> FormatList
		{
			get
			{
				return _formatList;
			}
			set
			{
				SetProperty(ref _formatList, value, () => FormatList);
			}
		}

		public int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				SetProperty(ref _selectedIndex, value, () => SelectedIndex);
			}
		}

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		internal PasteSpecialDialogViewModel()
		{
			Fill();
		}

		/// <summary>
		/// DialogResult is set before Apply starts; because Apply is async void, OnOk returns as
		/// soon as the first awaited paste yields, without waiting for the paste to finish.
		/// </summary>
		public void OnOk()
		{
			DialogResult = true;
			Apply();
		}

		public void OnCancel()
		{
			DialogResult = false;
		}

		private void Fill()
		{
			// With no active view, neither list is created, so FormatList stays null and the
			// dialog offers no choices.
			if (LayoutsModule.ActiveElementView == null)
			{
				return;
			}
			try
			{
				ObservableCollection<string> observableCollection = new ObservableCollection<string>();
				_types = new List<string>();
				// During inline text editing, Unicode text is offered first, and Apply's "text"
				// branch inserts it into the edit sketch.
				if (LayoutsModule.InlineEditElement != null && Clipboard.ContainsData(DataFormats.UnicodeText))
				{
					observableCollection.Add(Resources.PasteText);
					_types.Add("text");
				}
				// Layout elements are always offered; map graphics count as pasteable elements
				// only when the active view's container is not a Layout.
				if (Clipboard.ContainsData("ArcGIS Layout Element") || (Clipboard.ContainsData("ArcGIS Map Graphics") && !(LayoutsModule.ActiveElementView?.ElementContainer is global::ArcGIS.Desktop.Layouts.Layout)))
				{
					observableCollection.Add(Resources.PasteElements);
					_types.Add("element");
				}
				if (Clipboard.ContainsData(DataFormats.Rtf))
				{
					string text = Clipboard.GetData(DataFormats.Rtf) as string;
					// RTF is offered only when its content is non-empty and RichTextUtil finds no
					// unsupported commands, so the full data is read here, not just checked for
					// presence.
					if (!string.IsNullOrEmpty(text) && !RichTextUtil.ContainsUnsupportedCommands(text))
					{
						observableCollection.Add(Resources.PasteRtf);
						_types.Add("rtf");
					}
				}
				if (Clipboard.ContainsData(DataFormats.EnhancedMetafile))
				{
					observableCollection.Add(Resources.PasteMetafile);
					_types.Add("emf");
				}
				if (Clipboard.ContainsData(DataFormats.Html))
				{
					observableCollection.Add(Resources.HtmlPlainText);
					_types.Add("html");
				}
				if (Clipboard.ContainsImage())
				{
					observableCollection.Add(Resources.PasteBitmap);
					_types.Add("bmp");
				}
				// This can add a second text entry after the inline-edit one; both carry the key
				// "text", and Apply resolves both through the same branch.
				if (Clipboard.ContainsText())
				{
					observableCollection.Add(Resources.PasteText);
					_types.Add("text");
				}
				FormatList = observableCollection;
			}
			catch (Exception ex)
			{
				// On failure the keys are cleared, and FormatList keeps its previous value,
				// because it is assigned only after every check has passed.
				_types?.Clear();
				EventLog.Write(EventLog.EventType.Error, $"PasteSpecial could not read the clipboard: {ex.Message}", false);
			}
		}

		private async void Apply()
		{
			try
			{
				// A negative index, as with no selection, pastes nothing.
				if (SelectedIndex < 0)
				{
					return;
				}
				global::ArcGIS.Desktop.Internal.Mapping.View activeElementView = LayoutsModule.ActiveElementView;
				if (activeElementView == null)
				{
					return;
				}
				switch (_types[SelectedIndex])
				{
				case "text":
					// The inline-edit state is checked again at paste time; if editing ended after
					// Fill ran, the text goes through ClipboardUtil.PasteText instead.
					if (LayoutsModule.InlineEditElement != null && Clipboard.ContainsData(DataFormats.UnicodeText))
					{
						string text = Clipboard.GetData(DataFormats.UnicodeText) as string;
						if (!string.IsNullOrEmpty(text))
						{
							activeElementView.InsertEditSketchCharacters(text);
							HyperlinkUtil.ScanForLinks(activeElementView);
						}
					}
					else
					{
						await ClipboardUtil.PasteText(activeElementView);
					}
					break;
				case "element":
					await ClipboardUtil.PasteElements(activeElementView);
					break;
				case "rtf":
					await ClipboardUtil.PasteRtf(activeElementView);
					break;
				case "emf":
					await ClipboardUtil.PasteMetafile(activeElementView);
					break;
				case "html":
					await ClipboardUtil.PasteHtml(activeElementView);
					break;
				case "bmp":
					await ClipboardUtil.PasteBitmap(activeElementView);
					break;
				}
			}
			catch (Exception ex)
			{
				EventLog.Write(EventLog.EventType.Error, $"PasteSpecial threw an exception: {ex.Message}", false);
			}
		}
	}
}
