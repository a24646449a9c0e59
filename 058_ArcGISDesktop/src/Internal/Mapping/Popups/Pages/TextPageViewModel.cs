/*
 * Provides a shared base for popup text pages and two concrete pages: one edits the popup's title
 * string and one edits a text media element. The base holds an HtmlTextItem, sanitizes HTML, and
 * exposes virtual hooks that create, test, read and write the media info, so subclasses can store
 * text in another CIM type. Title commits write cleaned plain text into PopupInfo.Title. Text
 * commits sanitize the HTML, build a new CIMTextMediaInfo and put it in place of the old one in
 * PopupInfo.MediaInfos. The text page can also render an HTML preview asynchronously, which is
 * switched off on leaving the page or changing source mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using HtmlAgilityPack;
using ArcGIS.Desktop.Internal.Mapping.Popups.Html.HtmlSanitizer;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal abstract class TextPageViewModelBase : PageItemViewModel
	{
		#region Private Members

		/// <summary>
		/// Loaded once from application resources and shared by every text page instance.
		/// </summary>
		private static ImageSource _textImage = Application.Current.Resources["PopupText24"] as ImageSource;

		protected HtmlTextItem _textItem;
		protected bool _canPreviewHtml = false;

		// Obsolete.
		protected bool _isRichText = true;
		protected bool _isMultiLine = true;
		#endregion

		#region Protected members
		protected string _name = "TextBox";
		protected string _hint = string.Empty;
		#endregion

		#region Constructors

		public TextPageViewModelBase(IPopupPageController pageController, IPopupPageEditor pageEditor) : base(pageController, pageEditor)
		{
			_title = PopupsDockPaneRes.TextPageTitle;
			_displayText = PopupsDockPaneRes.TextPopupItem;
			_image = _textImage;
		}

		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#endregion

		#region Public Members
		public HtmlTextItem TextItem
		{
			get
			{
				return _textItem;
			}
			set
			{
				// The display text is refreshed only when a different item is assigned.
				if (SetDirtyProperty(ref _textItem, value))
				{
					SetDisplayText(_textItem);
				}
			}
		}
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				SetProperty(ref _name, value);
			}
		}

		//Obsolete
		public virtual bool IsRichText
		{
			get
			{
				// Reports false in HTML source mode, whatever the stored flag holds.
				return !IsHtmlSourceMode && _isRichText;
			}
			set
			{
				SetProperty(ref _isRichText, value);
			}
		}

		//Obsolete
		public virtual bool IsMultiLine
		{
			get
			{
				return _isMultiLine;
			}
			set
			{
				SetProperty(ref _isMultiLine, value);
			}
		}

		[Obsolete]
		public virtual int DefaultFontSize
		{
			get
			{
				// Html font sizes 1 to 7 are sizes that maps to % of the font size.
				// The default corresponds to 3, normal.  Smaller is 1, larger is 7.
				return PopupUtilities.CurrentPopupTheme == DesktopService.PopupTheme.Light ? 9 : 10;
			}
		}

		[Obsolete]
		public virtual FontFamily DefaultFontFamily => PopupUtilities.FontVerdana;

		[Obsolete]
		public virtual TextAlignment DefaultTextAlignment => TextAlignment.Left;

		[Obsolete]
		public virtual FontWeight DefaultFontWeight => FontWeights.Normal;

		public virtual bool CanPreviewHtml
		{
			get
			{
				return _canPreviewHtml;
			}
			set
			{
				SetProperty(ref _canPreviewHtml, value);
			}
		}

		public override bool IsHtmlSourceMode
		{
			get
			{
				return _isHtmlSourceMode;
			}
			set
			{
				SetProperty(ref _isHtmlSourceMode, value);

				// Update the element to make sure it's fresh.
				// Toggling the mode was clearing the text for some reason.
				if (_textItem != null && Data is CIMTextMediaInfo)
				{
					// The current HTML is sanitized into the CIM text and copied back into the
					// text item, so both hold the same string after the toggle. This runs even
					// when the mode value did not change.
					var t = Data as CIMTextMediaInfo;
					t.Text = SanitizeHtml(_textItem.Encoded);
					_textItem.Encoded = t.Text;
					_textItem.Plain = HtmlConverter.ConvertHtmlToPlainText(t.Text);
				}

				// IsRichText depends on the source mode, so it is re-announced here.
				NotifyPropertyChanged(nameof(IsRichText));
			}
		}

		public virtual string Hint
		{
			get
			{
				return _hint;
			}
			set
			{
				SetProperty(ref _hint, value);
			}
		}


		public override bool IsDirty
		{
			get
			{
				// Requires _textItem to be set, as SetIsDirty does too.
				return base.IsDirty || _textItem.IsDirty;
			}
		}

		public override void SetIsDirty(bool value)
		{
			base.SetIsDirty(value);
			_textItem.IsDirty = value;
		}

		#endregion

		#region PageItemViewModel Overrides

		public override void Initialize(object data)
		{
			base.Initialize(data);
		}

		public override void InitializeForEditing()
		{
			if (_isBeingEdited)
			{
				base.InitializeForEditing();
			}
			else
			{
				// This page is set in display mode at the popup level, don't do anything, 
				// just ensuring the _isDirty gets cleared.
				try
				{
					// Any exception from SetIsDirty, for instance one raised when no text item
					// exists yet, is ignored.
					SetIsDirty(false);
				}
				catch { }
			}
		}

		public override void Uninitialize()
		{
			base.Uninitialize();
		}

		public override void UnInitializeFromEditing()
		{
			// Detaches the selection callback from the editor's field menu before the base tears
			// down editing.
			if (_pageEditor.FieldsMenu != null)
			{
				_pageEditor.FieldsMenu.ClearSelectionCallback();
			}

			base.UnInitializeFromEditing();
		}

		#endregion

		protected override Task CommitInternal(string message)
		{
			return Task.CompletedTask;
		}

		public override void RemoveFromPopup()
		{
		}

		/// <summary>
		/// DisableBehaviorTagP is a static HtmlAgilityPack setting shared by every HtmlDocument, so
		/// its prior value is saved and restored around the sanitizer run.
		/// </summary>
		protected string SanitizeHtml(string html)
		{
			bool saveDisableBehaviorTagP = HtmlDocument.DisableBehaviorTagP;
			HtmlDocument.DisableBehaviorTagP = true;
			html = PopupsSanitizer.Sanitize(html);
			HtmlDocument.DisableBehaviorTagP = saveDisableBehaviorTagP;
			return html;
		}


		/// <summary>
		/// The hooks default to CIMTextMediaInfo. GetText returns null and SetText does nothing for
		/// any other type.
		/// </summary>
		protected virtual CIMMediaInfo CreateInstance()
		{
			return new CIMTextMediaInfo();
		}

		protected virtual bool IsValidInstance(object mediaInfo)
		{
			return mediaInfo is CIMTextMediaInfo;
		}

		protected virtual string GetText(object mediaInfo)
		{
			return (mediaInfo as CIMTextMediaInfo)?.Text;
		}

		protected virtual void SetText(object mediaInfo, string text)
		{
			var textMediaInfo = mediaInfo as CIMTextMediaInfo;
			if (textMediaInfo != null)
			{
				textMediaInfo.Text = text;
			}
		}
	}

	internal class TitlePageViewModel : TextPageViewModelBase
	{
		#region Constructors

		/// <summary>
		/// The title is pinned to layout position 0, and a popup can hold only one.
		/// </summary>
		public TitlePageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor) : base(pageController, pageEditor)
		{
			_title = PopupsDockPaneRes.TitlePageTitle;
			_displayText = PopupsDockPaneRes.TitlePopupItem;

			_requiredLayoutPosition = 0;
			_canHaveMultiple = false;

			// These are junk from base.
			_isMultiLine = false;
			_canPreviewHtml = false;
			_name = "TitleTextBox";
		}
		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}



		/// <summary>
		/// Reads the title from PopupInfo.Title rather than from data. When that title is empty, it
		/// falls back to the display field's encoded field, or to the formatted default label when
		/// there is no display field. IsInitialized stays false while loading, and the dirty flag
		/// is cleared before it is set true.
		/// </summary>
		public override void Initialize(object data)
		{
			base.Initialize(data);
			IsInitialized = false;

			string titleValue = _pageEditor.PopupData.PopupInfo.Title;
			if (string.IsNullOrEmpty(titleValue))
			{
				var fieldEncoded = _pageEditor.PopupData.DisplayField != null ? _pageEditor.PopupData.DisplayField.EncodedField : string.Format(_HTML_NORMAL_FORMAT, PopupsDockPaneRes.TitlePopupItem);
				_textItem = new HtmlTextItem(fieldEncoded, true);

			}
			else
			{
				_textItem = new HtmlTextItem(titleValue, true);
			}

			// Plain is replaced by the cleaned plain text, which is what IsDefault and
			// UpdateCIMDefinition compare.
			_textItem.Plain = _textItem.CleanPlain;

			SetDisplayText(_textItem);
			NotifyPropertyChanged(nameof(TextItem));
			IsDirtyInternal = false;
			IsInitialized = true;
		}

		protected override Task CommitInternal(string message)
		{
			UpdateCIMDefinition();
			return CommitDefinition(string.Format(OperationsRes.UpdatePopupTitle, _pageController.ActiveSourceName));
		}

		/// <summary>
		/// Stores cleaned plain text, not HTML, as the popup title. Writing is skipped when the
		/// title is still unset and the trimmed text equals DefaultTitle, which keeps the default
		/// from being persisted, and also when the title already matches. For example, with an
		/// empty title and an untouched default, nothing is written.
		/// </summary>
		private void UpdateCIMDefinition()
		{
			// Update cim
			SetDisplayText(_textItem);

			string newTitle = _textItem.CleanPlain;

			// Make sure we don't save out the default title.

			string newVal = newTitle.Trim();

			if ((string.IsNullOrEmpty(_pageEditor.PopupData.PopupInfo.Title) && newVal == DefaultTitle) ||
						_pageEditor.PopupData.PopupInfo.Title == newTitle)
			{
				return;
			}

			// The untrimmed text is stored; trimming is used only for the default check.
			_pageEditor.PopupData.PopupInfo.Title = TextItem.CleanPlain;

		}

		public override void RemoveFromPopup()
		{
			base.RemoveFromPopup();
			// Removing the title element clears the popup title to an empty string.
			_pageEditor.PopupData.PopupInfo.Title = String.Empty;
		}

		protected override void SetDisplayText(HtmlTextItem textItem)
		{
			base.SetDisplayText(textItem);
			// IsDefault depends on the text, so it is re-announced whenever the display text
			// changes.
			NotifyPropertyChanged(nameof(IsDefault));
		}

		/// <summary>
		/// A renamed expression is rewritten inside the text item, and if anything changed, the
		/// popup title is updated at once instead of waiting for a commit.
		/// </summary>
		public override void OnExpressionsChanged(PopupExpressionChangedEventArgs args)
		{
			base.OnExpressionsChanged(args);

			if (args.HasNameChange)
			{
				if (TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName))
				{
					UpdateCIMDefinition();
				}
			}
		}
		#endregion

		#region Public Members

		public bool IsDefault => TextItem.CleanPlain == DefaultTitle;


		public override PopupItemTypes Type => PopupItemTypes.Title;

		public override bool IsRichText => false;

		public override bool IsMultiLine => false;

		public override bool IsHtmlSourceMode => false;

		/// <summary>
		/// Matches the fallback that Initialize uses when no title is stored.
		/// </summary>
		private string DefaultTitle
		{
			get
			{
				return _pageEditor.PopupData.DisplayField == null ? string.Format(_HTML_NORMAL_FORMAT, PopupsDockPaneRes.TitlePopupItem) : _pageEditor.PopupData.DisplayField.EncodedField;
			}
		}

		#endregion
	}

	internal class TextPageViewModel : TextPageViewModelBase
	{
		#region Private Members

		/// <summary>
		/// Static and settable, so one value is shared by all text pages.
		/// </summary>
		public static string DefaultText { get; set; } = string.Format(_HTML_NORMAL_FORMAT, PopupsDockPaneRes.TextPopupItem);

		protected bool _isHtmlPreviewMode;
		protected string _htmlPreviewURL = "";

		#endregion

		#region Constructors

		public TextPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor) : base(pageController, pageEditor)
		{
			_isRichText = true;
			_isMultiLine = true;

			_canPreviewHtml = true;
		}
		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Preview is switched off after the base disposes, which also runs the preview
			// setter's notifications.
			IsHtmlPreviewMode = false;
		}

		/// <summary>
		/// A non-matching _data is replaced through CreateInstance, so subclasses get their own CIM
		/// type. TextItem is set through its property, which marks the page dirty, so the dirty
		/// flag is cleared afterwards.
		/// </summary>
		public override void Initialize(object data)
		{
			base.Initialize(data);

			IsInitialized = false;

			if (!IsValidInstance(_data))
			{
				_data = CreateInstance();
			}

			string text = GetText(_data);
			TextItem = new HtmlTextItem(text, true);

			SetDisplayText(_textItem);
			IsDirtyInternal = false;
			IsInitialized = true;
		}

		protected override Task CommitInternal(string message)
		{
			UpdateCIMDefinition();
			return CommitDefinition(string.Format(OperationsRes.UpdatePopupElement, PopupsDockPaneRes.TextPopupItem, _pageController.ActiveSourceName));
		}

		/// <summary>
		/// Always builds a plain CIMTextMediaInfo here rather than calling CreateInstance. When
		/// MediaInfos exists, the old entry is replaced at its own index; for example, with [chart,
		/// text, image] and the old text at index 1, only index 1 changes. When MediaInfos is null,
		/// a one-element array holding just the new info is created.
		/// </summary>
		private void UpdateCIMDefinition()
		{
			var newInfo = new CIMTextMediaInfo();

			// Post process - TextItem is the source here.
			var text = SanitizeHtml(_textItem.Encoded);
			SetText(newInfo, text);
			_textItem.Encoded = text;
			_textItem.Plain = HtmlConverter.ConvertHtmlToPlainText(text);

			var oldInfo = _data as CIMMediaInfo;

			if (IsValidInstance(_data))
			{
				CopyCellInfo(oldInfo, newInfo);

				if (_pageEditor.PopupData.PopupInfo.MediaInfos != null)
				{
					// Returning here leaves _data and the display text unchanged.
					int index = _pageEditor.PopupData.FindMediaInfoIndex(oldInfo);
					if (index == -1)
					{
						// Nothing to replace.
						return;
					}

					_pageEditor.PopupData.PopupInfo.MediaInfos[index] = newInfo;
				}
				else
				{
					var newMediaInfos = new List<CIMMediaInfo>();
					newMediaInfos.Add(newInfo);
					_pageEditor.PopupData.PopupInfo.MediaInfos = newMediaInfos.ToArray();
				}

				_data = newInfo;
			}

			SetDisplayText(_textItem);
		}
		/// <summary>
		/// Runs as fire-and-forget async void. Properties sources take their own preview path;
		/// otherwise a valid instance and a map member are required. The current text, or the
		/// expression for expression pages, is written into the existing _data before rendering. A
		/// null result leaves the previous URL in place.
		/// </summary>
		private async void UpdateHtmlPreview()
		{
			// Update preview if there is one.
			if (IsPropertiesSource)
			{
				UpdateHtmlPreviewForProperties();
				return;
			}
			if (!IsValidInstance(_data) || PopupData?.MapMember == null)
			{
				return;
			}

			if(this as ExpressionMediaInfoPageViewModel != null)
			{
				ExpressionMediaInfoPageViewModel exp = this as ExpressionMediaInfoPageViewModel;
				SetText(_data, exp.Properties.Expression);
			}
			else
			{
				SetText(_data, SanitizeHtml(_textItem.Encoded));
			}
					


			var content = await PopupHelper.GenerateMediaInfoPreview(
				Project.Current.GetID(),
				-1, // mapFrameIndex - this object doesn't use the map frame index
				((IInternalMapMember)PopupData.MapMember).ID,
				PopupData.PopupInfo,
				_data as CIMMediaInfo);

			if (content == null)
			{
				return;
			}

			// Only the path part of the returned URI is kept for the preview.
			_htmlPreviewURL = content.HtmlURI.AbsolutePath;

			NotifyPropertyChanged(nameof(HtmlPreviewURL));
		}

		private async void UpdateHtmlPreviewForProperties()
		{
			if (!IsValidInstance(_data) || !IsPropertiesSource)
			{
				return;
			}

			// Writes the sanitized text into the existing _data in place before the properties
			// source renders it; an empty file name leaves the previous URL.
			SetText(_data, SanitizeHtml(_textItem.Encoded));
			var filename = await _pageController.ActivePropertiesSource.GeneratePreview(_data as CIMMediaInfo);

			if (string.IsNullOrEmpty(filename))
			{
				return;
			}

			_htmlPreviewURL = filename;

			NotifyPropertyChanged(nameof(HtmlPreviewURL));
		}

		public override void RemoveFromPopup()
		{
			base.RemoveFromPopup();
			_pageEditor.PopupData.RemoveMediaInfo(_data as CIMMediaInfo);
		}

		public override void OnExpressionsChanged(PopupExpressionChangedEventArgs args)
		{
			base.OnExpressionsChanged(args);

			if (args.HasNameChange)
			{
				if (TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName))
				{
					UpdateCIMDefinition();
				}
			}
		}

		public override void OnNavigate(PageViewModel previousPage, PageViewModel nextPage, bool isForward)
		{
			// Leaving for any other page turns preview off; navigating to this page keeps the
			// current state.
			if (nextPage != this)
			{
				IsHtmlPreviewMode = false;
			}
		}
		#endregion

		#region Public Members
		public override PopupItemTypes Type => PopupItemTypes.Text;
		/// <summary>
		/// While previewing, the page reports neither rich text nor multi-line.
		/// </summary>
		public override bool IsRichText => !IsHtmlPreviewMode && base.IsRichText;

		public override bool IsMultiLine => !IsHtmlPreviewMode && base.IsMultiLine;

		public bool IsHtmlPreviewMode
		{
			get
			{
				return _isHtmlPreviewMode;
			}
			set
			{
				// A preview is generated only when preview is turned on; turning it off just
				// notifies. IsRichText and IsMultiLine are re-announced on every set, because both
				// depend on this flag.
				if (SetProperty(ref _isHtmlPreviewMode, value) && _isHtmlPreviewMode)
				{
					UpdateHtmlPreview();
				}

				NotifyPropertyChanged(nameof(IsRichText));
				NotifyPropertyChanged(nameof(IsMultiLine));
			}
		}

		public string HtmlPreviewURL
		{
			get
			{
				return _htmlPreviewURL;
			}
		}

		public override bool IsHtmlSourceMode
		{
			get
			{
				return base.IsHtmlSourceMode;
			}
			set
			{
				// Captured before the base setter runs, because afterwards the getter already
				// returns the new value.
				bool isHtmlModeValueChanged = IsHtmlSourceMode != value;
				base.IsHtmlSourceMode = value;

				// Check for switching modes (rich-text/html-source).
				// Currently we are only supporting rich-text in the preview.
				if (isHtmlModeValueChanged && IsHtmlPreviewMode)
				{
					IsHtmlPreviewMode = false;
				}
			}
		}


		#endregion
	}
}
