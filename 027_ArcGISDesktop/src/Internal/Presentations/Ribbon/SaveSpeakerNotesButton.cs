/*
 * Ribbon command that exports the speaker notes of the visible pages in the active presentation to
 * a text or JSON file. Pane and presentation events recompute the enabled state on the UI thread.
 * The button is on only when the active pane is a presentation with at least one visible page that
 * has notes. A click rechecks that, shows a save dialog with text and JSON filters, and picks the
 * format from the chosen file's extension. The folder of the last export is reused for the next
 * dialog.
 */
using System;
using System.Text.Json;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	internal class SaveSpeakerNotesButton : ArcGIS.Desktop.Framework.Contracts.Button
	{
		/// <summary>
		/// Static, so every instance shares the last export path while the process runs; empty
		/// means start from the project home folder.
		/// </summary>
		private static string ExportLocation { get; set; } = string.Empty;

		protected class PageNotes
		{
			public string PageNumber { get; set; }
			public string SpeakerNotes { get; set; }
		}

		public SaveSpeakerNotesButton()
		{
			InternalPresentationEvent.Subscribe(OnPresentationChanged);
			ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
		}

		/// <summary>
		/// Moving to a pane that is not a presentation disables the button at once; moving to a
		/// presentation recomputes the state.
		/// </summary>
		private void OnActivePaneChanged(PaneEventArgs e)
		{
			// refresh the button state
			if (e.IncomingPane is not PresentationViewModel)
			{
				Utilities.StartOnUIThread(() => Enabled = false);
				return;
			}

			UpdateEnabledState();
		}

		/// <summary>
		/// Only events for the presentation in the active pane count, and broken-source events are
		/// ignored.
		/// </summary>
		private void OnPresentationChanged(InternalPresentationEventArgs e)
		{
			PresentationViewModel activePresentation = FrameworkApplication.Panes.ActivePane as PresentationViewModel;
			if (activePresentation?.Presentation == null || activePresentation.Presentation.URI != e.URI)
				return;

			if (e is PresentationBrokenSourcesEventArgs)
				return;

			UpdateEnabledState();
		}

		/// <summary>
		/// Any exception while reading the pages counts as having no notes.
		/// </summary>
		private bool HasSpeakerNotes()
		{
			try
			{
				PresentationViewModel viewModel = FrameworkApplication.Panes.ActivePane as PresentationViewModel;
				if (viewModel?.Presentation == null)
					return false;

				return viewModel.PageItems?.Where(item => item.IsVisible && item?.HasSpeakerNotes == true).Any() == true;
			}
			catch (Exception)
			{
				// ignore
			}
			return false;
		}

		private void UpdateEnabledState()
		{
			Utilities.StartOnUIThread(() =>
			{
				try
				{
					Enabled = HasSpeakerNotes();
				}
				catch (Exception)
				{
					// ignore
				}
			});
		}

		protected override void OnClick()
		{
			// A stale enabled state is corrected instead of opening the dialog.
			if (!HasSpeakerNotes())
			{
				UpdateEnabledState();
				return;
			}

			BrowseEnvironment browse = new BrowseEnvironment("");
			var filter = new BrowseProjectFilter();
			filter.BrowsingFilesMode = true;

			var textFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
			textFilter.BrowsingFilesMode = true;
			textFilter.Name = PresentationRes.PlainTextFormat;
			textFilter.FileExtension = "*.txt";
			filter.Filters.Add(textFilter);

			var jsonFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
			jsonFilter.BrowsingFilesMode = true;
			jsonFilter.Name = PresentationRes.JSONFormat;
			jsonFilter.FileExtension = "*.json";
			filter.Filters.Add(jsonFilter);

			browse.Filter = filter;
			browse.IsSaveMode = true;
			browse.Title = PresentationRes.SaveSpeakerNotes;

			browse.SaveLocation = true;
			browse.AlwaysUseInitialLocation = true;
			browse.OverwritePrompt = false;

			// Collected before the dialog so an empty list returns without showing it; the same
			// list is written later.
			var fileItems = PresentationsModule.ActiveVM?.PageItems?.Where(item => item.IsVisible && item?.HasSpeakerNotes == true)?.ToList();
			if (fileItems == null || fileItems.Count < 1)
				return;

			try
			{
				string homeFolder = Project.Current.HomeFolderPath;
				// The dialog opens in the folder of the last export if that folder still exists,
				// otherwise in the project home folder.
				if (!string.IsNullOrWhiteSpace(ExportLocation) && Directory.Exists(Path.GetDirectoryName(ExportLocation)))
					homeFolder = Path.GetDirectoryName(ExportLocation);

				browse.InitialLocation = homeFolder;
				browse.ActionButtonAltText = PresentationRes.OK;
				browse.SaveLocation = true;
				browse.OverwritePrompt = true;
			
				bool? res = BrowseDialog.ShowDialog(browse);
				// Cancelling, or any exception from the dialog, ends the click without writing.
				if (res == false || res == null)
					return;
			}
			catch (Exception)
			{
				return; //do not export anything yet
			}

			string destFmt = browse.SelectedText;
			if (string.IsNullOrWhiteSpace(destFmt))
				return;

			try
			{
				// The remembered location always gets a .txt extension, which does not matter
				// because only its folder is reused.
				if (browse.CurrentRootPath != null)
					ExportLocation = LayoutUtil.SafeCombine(browse.CurrentRootPath, Path.ChangeExtension(browse.SelectedText, ".txt"));

				//Save the json export
				List<PageNotes> jsonList = new List<PageNotes>();
				// A name ending in .json, in any letter case, picks JSON; every other name gets
				// the text format.
				if (browse.SelectedText.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
				{
					StreamWriter sw = new StreamWriter(browse.SelectedText, false);
					foreach (var item in fileItems)
					{
						string cleanString = item.CleanSpeakerNotes;
						// Each JSON entry uses the page's Label as PageNumber and its cleaned
						// notes, written as an indented array.
						jsonList.Add(new PageNotes() { PageNumber = item.Label, SpeakerNotes = cleanString });
					}

					//Do not use ArcGIS.Core.Internal.CIM.JsonSerializer b/c this needs to be html - ReferenceHandler.Preserve breaks html for some reason
					var jsonSerializer = new ArcGIS.Desktop.Internal.Models.Utilities.JsonSerializer();
					var options = new JsonSerializerOptions() { WriteIndented = true };
					string raw = System.Text.Json.JsonSerializer.Serialize(jsonList, options);
					sw.Write(raw);

					sw.Dispose();
				}
				else
				{
					//Save the text export
					StreamWriter stextWriter = new StreamWriter(browse.SelectedText, false);
					foreach (var item in fileItems)
					{
						// Each page gets a PageIndexFmt header built from Index, then each notes
						// line split on newline and prefixed with a tab, then a blank line. Notes
						// of a, newline, b give a tabbed a, a tabbed b and an empty line.
						stextWriter.WriteLine(string.Format(PresentationRes.PageIndexFmt, item.Index));
						var split = item.CleanSpeakerNotes.Split("\n");
						foreach (var line in split)
							stextWriter.WriteLine("\t" + line);
						stextWriter.WriteLine();
					}
					stextWriter.Dispose();
				}
			}
			catch (Exception ex)
			{
				// Write errors are shown in a message box, and base.OnClick still runs afterwards.
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, PresentationRes.SaveSpeakerNotes);
			}

			base.OnClick();
		}
	}
}
