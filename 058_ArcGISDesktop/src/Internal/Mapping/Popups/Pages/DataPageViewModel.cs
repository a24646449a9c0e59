/*
 * Edits a popup data (table) element. It wraps a CIMTableMediaInfo, loads its title and caption
 * into text view models, and hands field selection to a fields-table view model. Initialize must
 * run first: it supplies a default table definition and empty HTML title and caption where they
 * are missing, then resets the dirty state. Edits are written back by building a fresh
 * CIMTableMediaInfo, putting it into the popup's MediaInfos array at the old item's index, and
 * making it the new _data. Commit first commits the title and caption, then rebuilds the
 * definition, then commits through the base class.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

using ArcGIS.Core.Internal.CIM;
using System.Threading.Tasks;
using System;



namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal class DataPageViewModel : MediaPageViewModel
	{
		/// <summary>
		/// Loaded once for all instances; the `as` cast gives null if the resource is missing or is
		/// not an ImageSource.
		/// </summary>
		private static System.Windows.Media.ImageSource _dataImage = System.Windows.Application.Current.Resources["PopupData24"] as System.Windows.Media.ImageSource;

		/// <summary>
		/// Holds the field selection, which ApplyChangesToMediaInfo merges into each rebuilt CIM
		/// definition.
		/// </summary>
		private PopupFieldsTableControlViewModel _fieldsTableControlVM = new(true);

		public DataPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor)
			: base(pageController, pageEditor, PopupsDockPaneRes.DataPageTitle,
				  PopupsDockPaneRes.DataPopupItem, _dataImage)
		{
			// A properties source cannot offer layer fields, so the field table is told not to use
			// them.
			if (pageController?.ActivePropertiesSource != null)
				_fieldsTableControlVM.CanUseLayerFields = false;
		}

		public PopupFieldsTableControlViewModel FieldsTableControlVM
		{
			get { return _fieldsTableControlVM; }
			set { SetProperty(ref _fieldsTableControlVM, value, () => FieldsTableControlVM); }
		}

		public override bool IsDirty
		{
			get
			{
				// The `== true` checks count a missing title or caption view model or text item as
				// not dirty.
				return base.IsDirty || _fieldsTableControlVM.IsDirty || _titleViewModel?.TextItem?.IsDirty == true || _captionViewModel?.TextItem?.IsDirty == true;
			}
		}


		public override PopupItemTypes Type => PopupItemTypes.Data;

		public override string TypeName => PopupsDockPaneRes.DataPopupItem;

		public override bool IsHtmlSourceMode
		{
			get => _isHtmlSourceMode;
			set
			{
				// This only runs when the value really changes. Turning source mode on under the
				// home page converts this table element into a text element.
				if (SetProperty(ref _isHtmlSourceMode, value))
				{
					if (value && _pageEditor is HomePageViewModel)
						(_pageEditor as HomePageViewModel).ConvertTableToTextElement(this);
				}
			}
		}

		public override string DisplayText
		{
			get
			{
				// for display purposes, return the title or the number of fields used
				string plainDisplayText = GetPlainDisplayText(_titleViewModel?.TextItem);

				// With no plain title text, the label is the data item name followed by a field
				// count; for three display fields it ends in "(3)".
				if (string.IsNullOrEmpty(plainDisplayText))
					return GetDisplayText(GetDisplayFields(Data as ArcGIS.Core.CIM.CIMTableMediaInfo));

				return plainDisplayText;
			}
		}

		public override void Initialize(object data)
		{
			base.Initialize(data);

			// Stays false while defaults are filled in, and is set back to true only after the
			// dirty state is reset.
			IsInitialized = false;

			var tableMedia = _data as ArcGIS.Core.CIM.CIMTableMediaInfo;

			// A new element uses layer fields unless the page is editing a properties source.
			if (tableMedia == null)
				_data = tableMedia = new ArcGIS.Core.CIM.CIMTableMediaInfo()
				{
					UseLayerFields = !IsPropertiesSource
				};

			// Empty values are replaced with the HTML format wrapped around empty text, so the
			// text view models always receive HTML.
			if (string.IsNullOrEmpty(tableMedia.Title))
				tableMedia.Title = string.Format(_HTML_NORMAL_FORMAT, "");

			if (string.IsNullOrEmpty(tableMedia.Caption))
				tableMedia.Caption = string.Format(_HTML_CAPTION_FORMAT, "");

			LoadTitleAndCaption(tableMedia.Title, tableMedia.Caption);

			_fieldsTableControlVM.UndoRedoMessage = string.Format(OperationsRes.UpdatePopupElement, TypeName, _pageController.ActiveSourceName);
			// Layer fields are used only when there is no properties source and the stored flag is
			// set.
			var useLayerFields = !IsPropertiesSource && tableMedia.UseLayerFields;
			_fieldsTableControlVM.Initialize(_pageController, _pageEditor, tableMedia.Fields, useLayerFields, IsNewItem);

			// This must come after the field table is initialized, because a null Fields list is
			// filled from the table's current selection.
			if (tableMedia.Fields == null)
				tableMedia.Fields = _fieldsTableControlVM.GetSelectedFieldList();

			NotifyPropertyChanged(() => DisplayText);

			// Resetting here discards the dirty marks caused by filling in the defaults above.
			IsDirtyInternal = false;
			IsInitialized = true;
		}

		public override void Uninitialize()
		{
			base.Uninitialize();

			if (_fieldsTableControlVM != null)
				_fieldsTableControlVM.Uninitialize();
		}

		public override void RemoveFromPopup()
		{
			_pageEditor.PopupData.RemoveMediaInfo(_data as ArcGIS.Core.CIM.CIMMediaInfo);
		}

		public override void OnExpressionsChanged(PopupExpressionChangedEventArgs args)
		{
			base.OnExpressionsChanged(args);

			this._fieldsTableControlVM.OnExpressionsChanged(args, true);

			// Only added, removed or renamed expressions rewrite references in the title and
			// caption. A plain update only reaches the field table.
			if (args.Change == PopupExpressionChangedEventArgs.ExpressionChange.Added || args.Change == PopupExpressionChangedEventArgs.ExpressionChange.Removed || args.HasNameChange)
			{
				// Deal with references to the changed expression in this item
				_titleViewModel.TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName);
				_captionViewModel.TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName);

				UpdateCIMDefinition();
			}
		}

		public override void SetIsDirty(bool value)
		{
			base.SetIsDirty(value);
			_titleViewModel.SetIsDirty(value);
			_captionViewModel.SetIsDirty(value);

			// Only a reset to clean reaches the field table; setting dirty to true marks just the
			// page, title and caption.
			if (value == false)
			{
				// remove the isdirty on all fields, table and sub-cell fields
				_fieldsTableControlVM.ClearIsDirty();
			}
		}
		/// <summary>
		/// Builds a separate definition from the current editor state without changing _data or the
		/// popup's MediaInfos.
		/// </summary>
		public ArcGIS.Core.CIM.CIMMediaInfo ApplyChangesToCopy()
		{
			ArcGIS.Core.CIM.CIMTableMediaInfo newMediaInfo = new ArcGIS.Core.CIM.CIMTableMediaInfo();
			ApplyChangesToMediaInfo(newMediaInfo);
			return newMediaInfo;
		}

		private string GetDisplayText(string[] fields)
		{
			var numFields = fields?.Length ?? 0;

			return $"{PopupsDockPaneRes.DataPopupItem}({numFields})";
		}

		/// <summary>
		/// Without layer fields, the stored list is returned as is, and null counts as zero.
		/// Example with layer fields: defaults ["Name","Pop"] and stored ["Name","expression/e0"]
		/// give ["Name","Pop","expression/e0"].
		/// </summary>
		private string[] GetDisplayFields(ArcGIS.Core.CIM.CIMTableMediaInfo tableMediaInfo)
		{
			if (tableMediaInfo == null)
				return new string[] { };

			// When using layer fields all fields are used
			if (!tableMediaInfo.UseLayerFields)
				return tableMediaInfo.Fields;

			// Add all configured default fields
			var displayFields = new List<string>();
			if (_pageEditor.PopupData.DefaultFields?.Count() > 0)
				displayFields.AddRange(_pageEditor.PopupData.DefaultFields);

			// Add any other fields (Expressions) not in the configured fields
			if (tableMediaInfo.Fields?.Count() > 0)
			{
				foreach (var fieldName in tableMediaInfo.Fields)
				{
					// Lowercasing makes the prefix checks case-insensitive.
					string fname = fieldName.ToLower();
					if (fname.StartsWith("expression/") || fname.StartsWith("relationships/") || fname.Contains(@"\"))
						displayFields.Add(fieldName);
				}
			}

			return displayFields.ToArray();
		}

		protected override Task CommitInternal(string message)
		{
			// The text items are committed first so that UpdateCIMDefinition reads the committed
			// text.
			_titleViewModel.Commit("");
			_captionViewModel.Commit("");

			UpdateCIMDefinition();

			return CommitDefinition(string.Format(OperationsRes.UpdatePopupElement, PopupsDockPaneRes.DataPopupItem, _pageController.ActiveSourceName));
		}

		/// <summary>
		/// When the plain text equals the encoded text, there is no markup, so "Sales" becomes the
		/// normal HTML format around "Sales". Text that already has markup is returned unchanged.
		/// </summary>
		private static string GetTitleOrCaption(HtmlTextItem textItem, bool isTitle = true)
		{
			if (textItem == null)
				return string.Empty;

			// return empty string if D&D cleared it
			if (string.IsNullOrEmpty(textItem.CleanPlain))
				return string.Empty;

			// if the text is not already wrapped in some HTML, then make it normal
			if (textItem.CleanPlain == textItem.Encoded)
				return string.Format(_HTML_NORMAL_FORMAT, textItem.Encoded);

			return textItem.Encoded;
		}

		/// <summary>
		/// Applies the changes to a new media info instance
		/// </summary>
		private void ApplyChangesToMediaInfo(ArcGIS.Core.CIM.CIMTableMediaInfo newMediaInfo)
		{
			if (newMediaInfo == null)
				return;

			// Apply changes to the data
			newMediaInfo.Fields = _fieldsTableControlVM.GetSelectedFieldList();
			newMediaInfo.UseLayerFields = _fieldsTableControlVM.UseLayerFields;
			newMediaInfo.Title = GetTitleOrCaption(_titleViewModel.TextItem);
			newMediaInfo.Caption = GetTitleOrCaption(_captionViewModel.TextItem, false);

			// Copies cell info from the current definition so that rebuilding does not lose it.
			var oldImageMediaInfo = _data as ArcGIS.Core.CIM.CIMTableMediaInfo;
			if (oldImageMediaInfo != null)
				CopyCellInfo(oldImageMediaInfo, newMediaInfo);
		}

		/// <summary>
		/// The data needs to be updated when the text item changes
		/// </summary>
		private void UpdateCIMDefinition()
		{
			ArcGIS.Core.CIM.CIMTableMediaInfo tableMedia = new ArcGIS.Core.CIM.CIMTableMediaInfo();

			ApplyChangesToMediaInfo(tableMedia);

			// If we have a MediaInfo we can update it...
			var oldMediaInfo = _data as ArcGIS.Core.CIM.CIMTableMediaInfo;
			if (oldMediaInfo != null)
			{
				// replace the new media info in our collection
				if (_pageEditor.PopupData.PopupInfo.MediaInfos != null)
				{
					// If the old item is not in the collection, the method returns early: _data is
					// not replaced and DisplayText is not raised.
					int mediaIndex = _pageEditor.PopupData.FindMediaInfoIndex(oldMediaInfo);
					if (mediaIndex == -1)
						return;

					_pageEditor.PopupData.PopupInfo.MediaInfos[mediaIndex] = tableMedia;
				}
				else
					_pageEditor.PopupData.PopupInfo.MediaInfos = new List<ArcGIS.Core.CIM.CIMMediaInfo>() { tableMedia }.ToArray();

				// Without an existing table definition, the rebuilt one is dropped and only the
				// DisplayText notification happens.
				_data = tableMedia;
			}


			NotifyPropertyChanged(() => DisplayText);
		}
	}
}
