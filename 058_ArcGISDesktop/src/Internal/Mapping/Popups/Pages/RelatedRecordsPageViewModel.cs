/*
 * Edits a related-records popup element. Initialize loads a CIMRelationshipMediaInfo into title
 * and caption sub-editors, a chosen relationship, a sort field and direction, and a preview count.
 * SetRelationship runs from both Initialize and InitializeForEditing: it refills the relationship
 * list from the editor's popup data and restores the stored choices by case-insensitive name. On
 * commit a new media info is built from these values and swapped into the popup data in place of
 * the old one. Dirty state spans this page and its title and caption editors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal class RelatedRecordsPageViewModel : MediaPageViewModel
	{
		#region Private Members

		private ObservableCollectionFast<PopupRelationship> _relationships = new ObservableCollectionFast<PopupRelationship>();
		private PopupRelationship _selectedRelationship;
		private uint _previewCount = 1;
		private readonly static List<string> _sortDirections =
			new List<string>() { RasterLayerRes.SortAsc, RasterLayerRes.SortDesc };
		private PopupInfoField _selectedSortByField;
		private CIM.SortOrderType _selectedSortOrder;

		#endregion

		#region Constructors

		public RelatedRecordsPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor)
			: base(pageController, pageEditor,
				  PopupsDockPaneRes.RelatedRecordsPageTitle,
				  PopupsDockPaneRes.RelatedRecordsPopupItem,
				  Application.Current.Resources["RelatedRecordsElement32"] as ImageSource)
		{

		}

		#endregion

		#region Overrides

		/// <summary>
		/// When data is not a relationship media info, a blank one becomes _data. DisplayText falls
		/// back from title to relationship name to caption, and UpdateDisplayText recomputes it
		/// after the title editor and relationship are loaded. A stored DisplayCount of 0 becomes
		/// PreviewCount 1. The dirty flag is cleared last, so the loading assignments leave the
		/// page clean.
		/// </summary>
		public override void Initialize(object data)
		{
			base.Initialize(data);

			CIMRelationshipMediaInfo cimRelateMediaInfo = data as CIMRelationshipMediaInfo;
			if (cimRelateMediaInfo == null)
			{
				_data = cimRelateMediaInfo = new CIMRelationshipMediaInfo();
			}

			if (!string.IsNullOrEmpty(cimRelateMediaInfo.Title))
			{
				DisplayText = cimRelateMediaInfo.Title;
			}
			else if (!string.IsNullOrEmpty(cimRelateMediaInfo.RelationshipName))
			{
				DisplayText = cimRelateMediaInfo.RelationshipName;
			}
			else if (!string.IsNullOrEmpty(cimRelateMediaInfo.Caption))
			{
				DisplayText = cimRelateMediaInfo.Caption;
			}

			PreviewCount = (uint)cimRelateMediaInfo.DisplayCount;

			string originalTitle = cimRelateMediaInfo.Title;
			string originalCaption = cimRelateMediaInfo.Caption;

			LoadTitleAndCaption(originalTitle, originalCaption, true, "");

			SetRelationship(cimRelateMediaInfo);

			UpdateDisplayText();

			IsDirtyInternal = false;
			IsInitialized = true;
		}

		/// <summary>
		/// Prefers the title text item, then the selected relationship's display name, then the
		/// caption's plain text. Reading SelectedRelationship here may itself pick the first listed
		/// relationship.
		/// </summary>
		private void UpdateDisplayText()
		{
			SetDisplayText(_titleViewModel?.TextItem);

			if (string.IsNullOrEmpty(DisplayText))
			{
				if (!string.IsNullOrEmpty(SelectedRelationship?.DisplayName))
				{
					DisplayText = SelectedRelationship?.DisplayName;
				}
			}

			if (string.IsNullOrEmpty(DisplayText))
			{
				DisplayText = _captionViewModel?.TextItem?.CleanPlain;
			}
		}
		public override bool IsHtmlSourceMode
		{
			get
			{
				return _isHtmlSourceMode;
			}
			// Mirrors the mode onto whichever of the title and caption editors exist, even when
			// the value is unchanged.
			set
			{
				SetProperty(ref _isHtmlSourceMode, value);

				if (_titleViewModel != null)
				{
					_titleViewModel.IsHtmlSourceMode = value;
				}

				if (_captionViewModel != null)
				{
					_captionViewModel.IsHtmlSourceMode = value;
				}
			}
		}

		private static PopupInfoField GetFirstField(PopupRelationship relate)
		{
			if (relate == null || relate.FieldInfos?.Any() != true)
			{
				return null;
			}

			var infoField = relate.FieldInfos.Where(item => item.Field.Type == CIM.esriFieldType.esriFieldTypeOID).FirstOrDefault();
			if(infoField == null)
			{
				infoField = relate.FieldInfos.FirstOrDefault();
			}

			return infoField;
		}

		public override void InitializeForEditing()
		{
			base.InitializeForEditing();

			SetRelationship(_data as CIMRelationshipMediaInfo);
		}
		/// <summary>
		/// Selection and sort are reset before any check, so every early return leaves no stored
		/// relationship, no sort field and ascending order.
		/// </summary>
		private void SetRelationship(CIMRelationshipMediaInfo relateMediaInfo)
		{
			_relationships.Clear();
			_selectedRelationship = null;
			_selectedSortByField = null;
			_selectedSortOrder = CIM.SortOrderType.Ascending;

			if (_titleViewModel != null)
			{
				_titleViewModel.Hint = string.Empty;
			}

			// The negated lifted comparison treats a null editor, null popup data, null list and
			// empty list alike.
			if (!(_pageEditor?.PopupData?.AllRelationships?.Count > 0))
			{
				return;
			}

			// Only relationships with at least one field are offered.
			var relationships = _pageEditor.PopupData.AllRelationships.Where(item => item.FieldInfos.Count > 0);
			if (!relationships.Any())
			{
				return;
			}

			_relationships.AddRange(relationships);

			string cimRelationshipname = relateMediaInfo.RelationshipName;
			CIMStringMap[] cimDataSortOrders = relateMediaInfo.RelatedRecordSortOrder;

			if (_titleViewModel != null)
			{
				_titleViewModel.Hint = cimRelationshipname;
			}

			// Names are matched case-insensitively. GroupBy keeps the first of any names that
			// match.
			Dictionary<string, PopupRelationship> relationshipsByName = relationships
				.GroupBy(r => r.Name.ToLower())
				.Select(r => r.First())
				.ToDictionary(r => r.Name.ToLower(), r => r);

			// When the stored name is missing or unknown, _selectedRelationship stays null, so the
			// getter later falls back to the first listed relationship.
			if (string.IsNullOrEmpty(cimRelationshipname) || !relationshipsByName.ContainsKey(cimRelationshipname.ToLower()))
			{
				return;
			}

			// Set selected relationship.
			PopupRelationship relationship = SelectedRelationship = relationshipsByName[cimRelationshipname.ToLower()];

			// With no stored sort order, no sort field is kept.
			if (cimDataSortOrders == null || cimDataSortOrders.Length < 1)
			{
				// Undoes the first-field default that the SelectedRelationship setter has just
				// applied.
				SelectedSortByField = null;
				return;
			}

			// Set selected sort options.
			if (relationship?.FieldInfos is null || relationship.FieldInfos.Count < 1)
			{
				return;
			}

			// Field names are matched case-insensitively, and the first of any duplicates wins.
			Dictionary<string, PopupInfoField> infoFieldsByName = relationship.FieldInfos
				.GroupBy(f => f.Field.Name.ToLower())
				.Select(f => f.First())
				.ToDictionary(f => f.Field.Name.ToLower(), f => f);

			// Only the first stored entry whose key names a known field is applied; later entries
			// are ignored. For example, entries (Unknown, asc) then (Population, DESC) select
			// Population, descending.
			foreach (CIMStringMap cimStringMap in cimDataSortOrders)
			{
				if (string.IsNullOrEmpty(cimStringMap.Key) || !infoFieldsByName.ContainsKey(cimStringMap.Key.ToLower()))
				{
					continue;
				}

				// Any value other than "asc" in any casing reads as descending. The backing fields
				// are written directly because the property setters mark the page dirty, so the
				// notifications are raised by hand.
				_selectedSortOrder = cimStringMap.Value.ToLower() == "asc" ? CIM.SortOrderType.Ascending : CIM.SortOrderType.Descending;
				_selectedSortByField = infoFieldsByName[cimStringMap.Key.ToLower()];
				NotifyPropertyChanged(nameof(SelectedSortOrder));
				NotifyPropertyChanged(nameof(SelectedSortByField));
				return;
			}
		}

		/// <summary>
		/// The title and caption editors are committed first, so their text is current when
		/// UpdateCIMDefinition reads it.
		/// </summary>
		protected override Task CommitInternal(string message)
		{
			_titleViewModel.Commit("");
			_captionViewModel.Commit("");

			UpdateCIMDefinition();

			return CommitDefinition(string.Format(
				OperationsRes.UpdatePopupElement,
				PopupsDockPaneRes.RelatedRecordsPopupItem,
				_pageController.ActiveSourceName));
		}

		/// <summary>
		/// A fresh media info is always built, rather than _data being edited, so AddOrReplace can
		/// still find the old instance. A sort order is written only when there is both a
		/// relationship name and a sort field name, as a single "asc" or "desc" entry.
		/// </summary>
		private void UpdateCIMDefinition()
		{
			CIMRelationshipMediaInfo cimNewRelate = new CIMRelationshipMediaInfo();
			cimNewRelate.Title = _titleViewModel.TextItem.EncodedWhenFormatted;
			cimNewRelate.Caption = _captionViewModel.TextItem.EncodedWhenFormatted;

			cimNewRelate.RelationshipName = SelectedRelationship?.Name;
			cimNewRelate.DisplayCount = (int)PreviewCount;
			cimNewRelate.RelatedRecordSortOrder = null;

			if (!string.IsNullOrEmpty(cimNewRelate.RelationshipName))
			{
				string fieldName = SelectedSortByField?.Field?.Name;
				if (!string.IsNullOrEmpty(fieldName))
				{
					string sOrder = SelectedSortOrder == (int)SortOrderType.Ascending ? "asc" : "desc";

					CIMStringMap newSortOrderEntry = new CIMStringMap()
					{
						Key = fieldName,
						Value = sOrder
					};

					cimNewRelate.RelatedRecordSortOrder = new CIMStringMap[] { newSortOrderEntry };
				}
			}


			// _data is swapped only after AddOrReplace, which needs the old instance to locate the
			// entry to replace.
			CopyCellInfo(_data as CIMMediaInfo, cimNewRelate);
			_pageEditor.PopupData.AddOrReplace(_data as CIMMediaInfo, cimNewRelate);
			_data = cimNewRelate;
			UpdateDisplayText();
		}

		public override void RemoveFromPopup()
		{
			_pageEditor.PopupData.RemoveMediaInfo(_data as CIMMediaInfo);
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Reading has side effects: with no relationships it clears the backing field, and with
		/// none chosen it quietly selects the first listed one without raising a notification.
		/// </summary>
		public PopupRelationship SelectedRelationship
		{
			get
			{
				if (!HasRelationships)
				{
					_selectedRelationship = null;
					return null;
				}

				if (_selectedRelationship == null)
				{
					_selectedRelationship = _relationships.First();
				}

				return _selectedRelationship;
			}
			set
			{
				// A changed relationship resets the sort field to its first field, or to null when
				// it has none.
				if (SetProperty(ref _selectedRelationship, value))
				{
					if (value?.FieldInfos?.Count > 0)
					{
						SelectedSortByField = value.FieldInfos.First();
					}
					else
					{
						SelectedSortByField = null;
					}
				}
			}
		}

		public PopupInfoField SelectedSortByField
		{
			get
			{
				return _selectedSortByField;
			}
			set
			{
				SetDirtyProperty(ref _selectedSortByField, value);
			}
		}
		public bool HasRelationships => _relationships?.Count > 0;
		public IReadOnlyList<string> SortDirections => _sortDirections;
		public IReadOnlyList<PopupRelationship> Relationships => _relationships;
		public int SelectedSortOrder
		{
			get
			{
				return (int)_selectedSortOrder;
			}
			// Notifies and marks the page dirty on every set, even when the value is unchanged.
			set
			{
				_selectedSortOrder = (CIM.SortOrderType)value;
				NotifyPropertyChanged(nameof(SelectedSortOrder));
				SetIsDirty(true);
			}
		}
		public uint PreviewCount
		{
			get { return _previewCount; }
			set
			{
				// Values below 1 are raised to 1, so setting 0 stores 1.
				value = Math.Max(value, 1);
				SetDirtyProperty(ref _previewCount, value);
			}
		}
		/// <summary>
		/// Requires both the title and caption editors to exist, since both are called without a
		/// null check.
		/// </summary>
		public override void SetIsDirty(bool value)
		{
			base.SetIsDirty(value);
			_titleViewModel.SetIsDirty(value);
			_captionViewModel.SetIsDirty(value);
		}
		public override bool IsDirty
		{
			get
			{
				// The page counts as dirty if it or either sub-editor is dirty.
				return base.IsDirty || _titleViewModel?.IsDirty == true || _captionViewModel?.IsDirty == true;
			}
		}
		#endregion
	}
}
