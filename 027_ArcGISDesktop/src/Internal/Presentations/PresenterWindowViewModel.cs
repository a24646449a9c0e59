/*
 * Builds the speaker-notes document for the presenter window. Each time the presentation's active
 * page changes, the page's speaker notes are parsed from XAML into a FlowDocument, or replaced by
 * an empty one, and then restyled with fixed colors, the module's font family and the shared
 * speaker-note font size. The font-size commands change that shared size, kept between 10 and 72,
 * and restyle the current document in place.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations;
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PresenterWindowViewModel : PresentingWindowViewModel
	{
		private RelayCommand _increaseFontSizeCmd;
		private RelayCommand _decreaseFontSizeCmd;
		private FlowDocument _document = new FlowDocument();

		/// <summary>
		/// Constructor
		/// </summary>
		public PresenterWindowViewModel(PresentationViewModel presentationViewModel, bool isPresenterView) : base(presentationViewModel, isPresenterView)
		{
			// Uses the weak event manager, so the presentation view model's event does not keep
			// this view model alive. The empty property name receives every change, and the
			// handler filters for ActivePage.
			if (presentationViewModel != null)
				System.ComponentModel.PropertyChangedEventManager.AddHandler(presentationViewModel, PresentationViewModel_PropertyChanged, string.Empty);
		}

		public FlowDocument SpeakerNotesDocument
		{
			get { return _document; }
			set
			{
				SetProperty(ref _document, value, () => SpeakerNotesDocument);
			}
		}

		/// <summary>
		/// A null document becomes a new empty one, which is why callers pass null to get a blank
		/// styled page. Otherwise the same instance is modified and returned.
		/// </summary>
		private static FlowDocument ApplyDefaultStyling(FlowDocument document, double fontSize)
		{
			if (document == null)
				document = new();

			var bg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#333333"));
			var fg = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D1D1D1"));

			document.Background = bg;
			document.Foreground = fg;
			document.FontFamily = PresentationsModule.Constants.DefaultSpeakerNoteFontFamily;

			// If no blocks, then just return
			if (document.Blocks.Count < 1)
				return document;

			// Enumerate the speaker notes document elements
			PopupUtilities.TraverseFlowdocumentElement(document, (FrameworkContentElement element, FrameworkContentElement parent, object obj) =>
			{
				// The root already got its properties set directly above, so only nested elements
				// are styled here.
				if (element is FlowDocument)
					return; //Flow document property setting doesn't work

				SpeakerNotesPropertyHelper.SetForeground(element, fg);
				SpeakerNotesPropertyHelper.SetBackground(element, bg);
				SpeakerNotesPropertyHelper.SetFontFamily(element, document.FontFamily);
				SpeakerNotesPropertyHelper.SetFontSize(element, fontSize);
			}, null, null);

			return document;
		}

		private void PresentationViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender is not PresentationViewModel presentationViewModel || e.PropertyName != $"{nameof(PresentationViewModel.ActivePage)}")
				return;

			// Try to convert speaker notes into a flow document

			var page = presentationViewModel.ActivePage;
			// A null page, definition or notes string, or an empty string, all end up as an empty
			// styled document.
			if (!(page?.Definition?.SpeakerNotes?.Length > 0))
			{
				// No speaker notes, return default styling
				SpeakerNotesDocument = ApplyDefaultStyling(null, PresentationsModule.Current.SpeakerNoteFontSize);
				return;
			}

			try
			{
				// Convert xml string into a flow document
				FlowDocument flowDocument;
				using (var stringReader = new StringReader(page.Definition.SpeakerNotes))
				using (var xmlReader = System.Xml.XmlReader.Create(stringReader))
				{
					// If the root element is not a FlowDocument, the cast throws and the catch
					// below falls back to an empty document, as it does for malformed XAML.
					flowDocument = (FlowDocument)System.Windows.Markup.XamlReader.Load(xmlReader, true);
				}

				//Add default styling if not overriden
				SpeakerNotesDocument = ApplyDefaultStyling(flowDocument, PresentationsModule.Current.SpeakerNoteFontSize);
			}
			catch (Exception)
			{
				// Parsing error, use default styling
				SpeakerNotesDocument = ApplyDefaultStyling(null, PresentationsModule.Current.SpeakerNoteFontSize);
			}
		}

		public ICommand IncreaseFontSizeCmd
		{
			get { return _increaseFontSizeCmd ?? (_increaseFontSizeCmd = new RelayCommand(() => IncreaseFontSize(), () => CanIncreaseFontSize, true)); }
		}

		private void IncreaseFontSize()
		{
			PresentationsModule.Current.SpeakerNoteFontSize += 1;
			// Restyles the existing instance, so the return value is not needed.
			ApplyDefaultStyling(SpeakerNotesDocument, PresentationsModule.Current.SpeakerNoteFontSize);
		}

		private bool CanIncreaseFontSize
		{
			// At size 71 this allows one more step to 72, and at 72 the command turns disabled.
			get { return (PresentationsModule.Current.SpeakerNoteFontSize + 1) <= 72; }
		}

		public ICommand DecreaseFontSizeCmd
		{
			get { return _decreaseFontSizeCmd ?? (_decreaseFontSizeCmd = new RelayCommand(() => DecreaseFontSize(), () => CanDecreaseFontSize, true)); }
		}

		private void DecreaseFontSize()
		{
			PresentationsModule.Current.SpeakerNoteFontSize -= 1;
			ApplyDefaultStyling(SpeakerNotesDocument, PresentationsModule.Current.SpeakerNoteFontSize);
		}

		private bool CanDecreaseFontSize
		{
			// At size 11 this allows a step to 10, and at 10 the command turns disabled.
			get { return (PresentationsModule.Current.SpeakerNoteFontSize - 1) >= 10; }
		}
	}
}
