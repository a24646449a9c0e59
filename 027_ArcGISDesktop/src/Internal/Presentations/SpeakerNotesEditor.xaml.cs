using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using ArcGIS.Desktop.Presentations;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class SpeakerNotesEditor : HtmlTextEditToolbarBase
	{
		public SpeakerNotesEditor()
		{
			InitializeComponent();
			Loaded += SpeakerNotesEditor_Loaded;
			Unloaded += SpeakerNotesEditor_Unloaded;
			IsVisibleChanged += SpeakerNotesEditor_IsVisibleChanged;
		}

		private bool IsTextDirty { get; set; } = false;
		private bool IsInternalChange { get; set; } = false;

		private PresentationViewModel VM => DataContext as PresentationViewModel;

		#region Events

		private void RTB_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			if (VM is null || !VM.HasPages || VM.ActivePage is null || VM.IsFullScreen)
			{
				IsTextDirty = false;
				return;
			}

			if (IsInternalChange)
				return;

			IsTextDirty = true;
		}

		private void SpeakerNotesEditor_Loaded(object sender, RoutedEventArgs e)
		{
			//subscribe to the project saving event so pending notes are saved with the project
			ProjectSavingEvent.Subscribe(OnProjectSave, false);

			TextToolBar = TextBoxToolbar;
			GetToolbarItems();

			//Set the default rich text box control on the page so we can support the toolbar for it.
			TextControl = RTB;
			OnTextBoxChanged(null, RTB);
			TextBoxToolbar.IsEnabled = true;

			IsTextDirty = false;

			// Add a paste handler to the RTB
			DataObject.AddPastingHandler(RTB, OnRichTextBoxPasting);
		}



		private void SpeakerNotesEditor_Unloaded(object sender, RoutedEventArgs e)
		{
			ProjectSavingEvent.Unsubscribe(OnProjectSave);
		}

		private void OnRichTextBoxPasting(object sender, DataObjectPastingEventArgs e)
		{
			if (!(sender is RichTextBox rtb))
				return;

			if (e.DataObject.GetDataPresent(DataFormats.UnicodeText) ||
				e.DataObject.GetDataPresent(DataFormats.Text))
			{
				var pastedText = (e.DataObject.GetDataPresent(DataFormats.UnicodeText) ?
					e.DataObject.GetData(DataFormats.UnicodeText) :
					e.DataObject.GetData(DataFormats.Text)) as string;

				if (!string.IsNullOrEmpty(pastedText))
				{
					// Apply plain text paste at the current selection
					e.Handled = true;
					e.CancelCommand();
					rtb.Selection.Text = pastedText;
					// Ensure the pasted content uses our default styling
					RTB.Dispatcher.BeginInvoke(() => ApplyDefaultStyling(), System.Windows.Threading.DispatcherPriority.Background);
				}
			}
		}

		private void SpeakerNotesEditor_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			//If the tab is made visible then we need to be sure the active page is loaded

			if (!IsVisible)
				return;

			if (VM is null || VM.IsPresenting)
				return;

			Util.NonAwaitCall(async () => await LoadPage(VM.ActivePage, true));
		}

		private void RTB_LostFocus(object sender, RoutedEventArgs e)
		{
			if (!IsVisible)
				return;

			//When focus is lost, commit any text change to the page
			Util.NonAwaitCall(async () => await Save());
		}
		#endregion;

		#region Utilities

		/// <summary>
		/// Converts the document to XAML and removes FlowDocument property values
		/// (background, foregroung, font family / size)
		/// </summary>
		private string GetCleanNotes()
		{
			try
			{
				var xaml = System.Windows.Markup.XamlWriter.Save(RTB.Document);

				var xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(xaml);

				var forDeletion = new[] { "Foreground", "Background", "FontFamily", "FontSize" };
				RemoveAttributesByName(xmlDoc, forDeletion);

				xaml = xmlDoc.OuterXml;
				return xaml;
			}
			catch (Exception ex)
			{

			}

			return string.Empty;
		}

		private async Task Save(PresentationPage page)
		{
			//Don't record any changes if our state is off
			if (!IsTextDirty || SourcePresentation is null || string.IsNullOrEmpty(page?.URI) || SourcePresentation.GetPage(page.URI) != page)
				return;

			var xaml = GetCleanNotes();
			if (string.IsNullOrEmpty(xaml))
				return;

			//Clear the dirty flag - any further editing will mark it an not proceed here
			IsTextDirty = false;

			//The xaml will be the same if no content has changed - in that case just return
			if (page.Definition.SpeakerNotes == xaml)
				return;

			try
			{
				var updatedPage = page.Definition.Clone();
				updatedPage.SpeakerNotes = xaml;

				//Command the update for presentation to replace the content of the current page.
				var op = new UpdatePresentationPageOperation(PresentationRes.UpdateSpeakerNotes, SourcePresentation.URI, page.URI, page.Definition, updatedPage) { NotifyFirstDo = true };
				await SourcePresentation.OperationManager.DoAsync(op);
			}
			catch (Exception ex)
			{
				IsTextDirty = true;

			}
		}

		private static void RemoveAttributesByName(XmlDocument doc, params string[] attributeNames)
		{
			var nodesWithAttributes = doc.SelectNodes("//*");

			foreach (XmlElement node in nodesWithAttributes)
			{
				foreach (string attributeName in attributeNames)
				{
					node.RemoveAttribute(attributeName);
				}
			}
		}

		private async void SourcePage_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (SourcePage?.Definition is not null && sender == SourcePage && e.PropertyName == nameof(SourcePage.SpeakerNotes))
			{
				await LoadPage(SourcePage, true);
			}
		}

		private void ApplyDefaultStyling()
		{
			// Guard to avoid Selection.TextChanged and TextChange.TextChange firing during this method 
			// which would cause the undo stack to be cleared and mess with the editing experience.
			// This is ok because we dont really need to know that the change event occurred due to 
			// our own changes and savings are handled on different occasions.
			try
			{
				IsInternalChange = true;

				var foregroundBrush = Application.Current.TryFindResource("Esri_Gray155") as SolidColorBrush;
				var backgroundBrush = Application.Current.TryFindResource("Esri_White") as SolidColorBrush;

				// We dont use the RTB to const visual properties, so default them to match their
				// respective main UI element.
				RTB.Document.Background = backgroundBrush;
				RTB.Document.Foreground = foregroundBrush;
				RTB.Document.FontFamily = ArcGIS.Desktop.Presentations
					.PresentationsModule.Constants.DefaultSpeakerNoteFontFamily;
				RTB.Document.FontSize = 12;

				// If there is no content to style, we are done
				if (!RTB.Document.Blocks.Any())
					return;

				// Set hardcoded formatting for all children of document.
				PopupUtilities.TraverseFlowdocumentElement(
					RTB.Document,
					(element, _, _) =>
					{
						// not interested in updating the main doc because that is done above
						if (element is FlowDocument)
							return;

						SpeakerNotesPropertyHelper.SetForeground(element, RTB.Document.Foreground);
						SpeakerNotesPropertyHelper.SetBackground(element, RTB.Document.Background);
						SpeakerNotesPropertyHelper.SetFontFamily(element, RTB.Document.FontFamily);
						SpeakerNotesPropertyHelper.SetFontSize(element, 12);
					});
			}
			finally
			{
				IsInternalChange = false;
			}
		}


		#endregion

		#region Load, Save

		private Task OnProjectSave(ProjectEventArgs args)
		{
			if (!IsVisible)
				return Task.CompletedTask;

			return Save();
		}

		public PresentationPage SourcePage { get; private set; }

		public Presentation SourcePresentation => VM?.Presentation;
		/// <summary>
		/// Loads a the specified page
		/// </summary>
		public async Task LoadPage(PresentationPage page, bool reload = false)
		{
			//The visibility is the same for all the tabs - so only bother saving/loading to the pages from the activated tab.  We will re-load when the tab is loaded to check if the content has changed
			if (!IsVisible)
				return;

			//if we are already looking at the page being passed in - then we don't need to reload it
			//HOWEVER - we need to be able to override this so we can reload it when the page has been updated externally
			if (SourcePage == page && !reload)
				return;

			//If the xaml for the current editor content matches that of the page - we don't need to reload it.
			if (page?.Definition != null)
			{
				var notes = string.Empty;
				await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(
					() => notes = GetCleanNotes(),
					DispatcherPriority.Normal, true);

				if (notes == page.SpeakerNotes && SourcePage == page)
					return;
			}

			//If we currently have dirty edit data - commit those changes first
			if (IsTextDirty && !reload)
			{
				await Save();
			}

			await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				IsInternalChange = true;

				//Detach our prop changed handler if we have a source page
				if (SourcePage != null)
					SourcePage.PropertyChanged -= SourcePage_PropertyChanged;

				SourcePage = page;

				//Set up our prop changed handler on the source page
				if (SourcePage != null)
					SourcePage.PropertyChanged += SourcePage_PropertyChanged;

				//Notes not set or string empty - create new doc
				if (!(page?.Definition?.SpeakerNotes?.Length > 0))
				{
					RTB.Document = new FlowDocument();

					//This will set styling properties and position the text cursor
					ApplyDefaultStyling();
					return;
				}

				//Load the text field into the RichTextBox control on this page
				try
				{
					//If the xaml is not valid - we will catch the error below and load up a new document
					using var xaml = new StringReader(page.Definition.SpeakerNotes);
					using var xmlReader = System.Xml.XmlReader.Create(xaml);
					RTB.Document = (FlowDocument)System.Windows.Markup.XamlReader.Load(xmlReader, true);

					ApplyDefaultStyling();
				}
				catch (Exception ex)
				{
					RTB.Document = new FlowDocument();

					ApplyDefaultStyling();
					IsInternalChange = false;
				}
			},
			DispatcherPriority.Normal, true);
		}

		public Task Save()
		{
			if (!IsVisible || !IsTextDirty || SourcePage is null || SourcePresentation is null)
				return Task.CompletedTask;

			return Save(SourcePage);
		}

		#endregion

	}
}
