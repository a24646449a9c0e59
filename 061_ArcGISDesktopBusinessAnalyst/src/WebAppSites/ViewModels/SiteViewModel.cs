/*
 * A leaf tree node for one site: the constructor copies a site record's name, ids, symbol,
 * description and Unix-millisecond modified date, and sets no children. Checking it is allowed
 * only while enabled and is reported to the parent item, and selecting it raises SiteSelected.
 * Notes, attachments and a thumbnail come later, when UpdateDetails receives the site's related
 * records and sets IsLoadedDetailsContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Common;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels
{
	internal class SiteViewModel : ContentItem
	{
		private bool _isExpanded;
		private bool _isEnabled;
		private bool _isChecked;
		private bool _isSelected;
		private ImageSource _thumbnail;
		private List<string> _notes;
		private List<string> _attachments;

		public SiteViewModel(Attributes attributes, LayerType layerType, string url, bool isEnabled, bool isVisible, IEnumerable<RelationshipProperties> relationshipProperties, IEnumerable<SiteAttribute> attr, int parentId) : base(attributes?.Name, layerType)
		{
			Modified = GetDate(attributes?.Modified);
			Url = url;
			IsEnabled = isEnabled;
			IsVisible = isVisible;
			// With no record, Id is -1 and GlobalId is the default value.
			Id = attributes?.OBJECTID ?? -1;
			GlobalId = attributes?.GLOBALID ?? default;
			Attributes = attr?.ToList();
			RelatedTables = relationshipProperties;
			Symbol = attributes?.SYMBOL;
			Description = attributes?.DESCRIPTION;
			HasItems = false;
			ParentId = parentId;
		}

		public override void AddNodes(IEnumerable<IContentItem> treeNodes) {}

		public override bool IsExpanded
		{
			get { return _isExpanded; }
			set { SetProperty(ref _isExpanded, value); }
		}

		public override bool IsEnabled {
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value); }
		}

		public override bool? IsChecked
		{
			get => _isChecked;
			set {
				if (_isChecked != value && IsEnabled)
				{
					// A null value is stored as false, so this node never holds an indeterminate
					// state.
					_isChecked = value ?? false;
					NotifyPropertyChanged(() => IsChecked);
					NotifyParentItem();
				}
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				SetProperty(ref _isSelected, value);

				// SiteSelected fires on every assignment of true, even when the node was already
				// selected.
				if (_isSelected)
				{
					SiteSelected?.Invoke(this);
				}
			}
		}

		public List<SiteAttribute> Attributes { get; set; }
		
		public event Action<SiteViewModel> SiteSelected;

		public ImageSource Thumbnail
		{
			get { return _thumbnail; }
			set { SetProperty(ref _thumbnail, value); }
		}

		public List<string> Notes
		{
			get { return _notes; }
			set { SetProperty(ref _notes, value); }
		}

		public List<string> Attachments
		{
			get { return _attachments; }
			set { SetProperty(ref _attachments, value); }
		}

		public bool IsLoadedDetailsContent { get; set; }

		/// <summary>
		/// The default DateTime from GetDate shows as an empty string.
		/// </summary>
		public string DisplayModified => Modified != default ? Modified.ToShortDateString() : string.Empty;

		/// <summary>
		/// Null or 0 gives the default DateTime; otherwise the value is read as Unix milliseconds,
		/// so 86400000 becomes 2 January 1970 00:00 as UTC clock time.
		/// </summary>
		private DateTime GetDate(long? value)
		{
			if (value == null || value == 0)
			{
				return new DateTime();
			}

			var dateTimeOffset = DateTimeOffset.FromUnixTimeMilliseconds(value.Value);
			return dateTimeOffset.DateTime;
		}

		public void UpdateDetails(IEnumerable<Models.Attributes> attributes)
		{
			// The first record whose CTYPE contains "image" supplies the thumbnail.
			string thumbnailBase64 = attributes.FirstOrDefault(z => z.CTYPE != null && z.CTYPE.Contains("image"))
				?.THUMBNAIL;

			if (thumbnailBase64 != null)
			{
				Base64ToImage(thumbnailBase64);
			}

			Notes = attributes.Select(x => x.NOTE).Where(z => z != null).ToList();
			// Attachments are the file names of records that are neither images nor notes.
			Attachments = attributes.Where(z => z.CTYPE?.Contains("image") != true && z.NOTE == null)
				.Select(x => x.FILENAME).Where(z => z != null).ToList();
			IsLoadedDetailsContent = true;
		}

		public void Base64ToImage(string base64String)
		{
			var imageBytes = Convert.FromBase64String(base64String);
			var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();

			using (var stream = new System.IO.MemoryStream(imageBytes))
			{
				bitmapImage.BeginInit();
				bitmapImage.StreamSource = stream;
				// OnLoad decodes the whole stream during EndInit, so the stream can be disposed
				// afterwards; Freeze lets the image be used from other threads.
				bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
				bitmapImage.EndInit();
				bitmapImage.Freeze();
			}

			Thumbnail = bitmapImage;
		}
	}
}
