/*
 * Holds one presentation page's definition, its URIs, thumbnail and page-type flags for binding in
 * the UI. The static Create factory picks a subclass from the definition's runtime CIM type, and
 * everything else reads from Definition. OnDefinitionUpdated swaps in a new definition only when
 * its JSON differs, and GetPageKey builds a string from the type label plus a type-specific
 * source. Dispose clears the definition, so afterwards the type checks report false.
 */
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PresentationPage : ViewModelBase
	{
		#region Public Properties

		public string PresentationURI { get; private set; } = null;
		public string URI { get; private set; } = null;

		public CIMPresentationPage Definition { get; protected set; } = null;
		public ImageSource Thumbnail { get; private set; } = null;

		public bool IsThumbnailUpdated { get; private set; } = false;

		public int Index { get; set; }
		/// <summary>
		/// These compare exact runtime types, so IsBlankPage is true only for a plain
		/// CIMPresentationPage, not for any subclass of it.
		/// </summary>
		public bool IsImagePage => Definition?.GetType() == typeof(CIMImagePresentationPage);
		public bool IsVideoPage => Definition?.GetType() == typeof(CIMVideoPresentationPage);
		public bool IsMapPage => Definition?.GetType() == typeof(CIMMapPresentationPage);
		public bool IsBlankPage => Definition?.GetType() == typeof(CIMPresentationPage);

		protected bool _isBrokenDataSource;
		public virtual bool IsBrokenDataSource
		{
			get => _isBrokenDataSource;
			set => SetProperty(ref _isBrokenDataSource, value, nameof(IsBrokenDataSource));
		}

		public virtual bool CanRepairDataSource => false;

		#region Only Map pages

		/// <summary>
		/// With no definition, such as after Dispose, both flags read as false.
		/// </summary>
		public bool IsVisible => Definition?.Visibility ?? false;
		public bool IsLocked => Definition?.Locked ?? false;

		public GraphicsLayer ElementsEditLayer { get; set; } = null;

		#endregion Only Map pages

		#region Only Blank pages

		public string TypeName
		{
			get
			{
				// Uses "is" rather than exact type equality, so subclasses of these definition
				// types get the matching label; a null Definition falls through to the blank-page
				// label.
				if (Definition is CIMMapPresentationPage)
					return PresentationRes.MapPage;

				if (Definition is CIMImagePresentationPage)
					return PresentationRes.ImagePage;

				if (Definition is CIMVideoPresentationPage)
					return PresentationRes.VideoPage;

				return PresentationRes.BlankPage;
			}
		}

		public BlankPageTemplateType BlankTemplate { get; set; } = BlankPageTemplateType.Empty;

		#endregion

		#endregion Public Properties

		#region Public Methods

		public virtual bool OnDefinitionUpdated(CIMPresentationPage definition, ServiceContracts.PresentationPageUpdateHints[] hints)
		{
			// Comparing serialized JSON means a new instance with the same content is not treated
			// as a change; two nulls also compare equal and return false.
			if (Definition?.ToJson() == definition?.ToJson())
				return false;

			Definition = definition;
			NotifyPropertyChanged(nameof(IsVisible));
			NotifyPropertyChanged(nameof(IsLocked));

			return true;
		}

		public void OnThumbnailUpdated(BitmapSource imageSource, bool isNew = false)
		{
			// IsThumbnailUpdated is only ever set to true here and never reset, so a later call
			// with isNew false leaves it true.
			if (isNew)
				IsThumbnailUpdated = true;

			Thumbnail = imageSource;
		}

		public CIMColor BackgroundColor
		{
			get => Definition?.BackgroundColor;
		}

		#endregion Public Methods

		#region Constructors

		protected PresentationPage(string presentationURI, string pageURI, CIMPresentationPage definition)
		{
			PresentationURI = presentationURI;
			URI = pageURI;
			Definition = definition;

			IsDisposed = false;
		}

		public static PresentationPage Create(string presentationURI, string pageURI, CIMPresentationPage definition)
		{
			// Map, image and video definitions get their own subclasses; any other type, including
			// null, falls back to the base class.
			if (definition is CIMMapPresentationPage)
				return new MapPresentationPage(presentationURI, pageURI, definition);

			if (definition is CIMImagePresentationPage)
				return new ImagePresentationPage(presentationURI, pageURI, definition);

			if (definition is CIMVideoPresentationPage)
				return new VideoPresentationPage(presentationURI, pageURI, definition);

			return new PresentationPage(presentationURI, pageURI, definition);
		}

		public string GetPageKey()
		{
			var key = string.Empty;

			if (IsMapPage)
			{
				var mapView = (Definition as CIMMapPresentationPage)?.MapView?.MapView;
				if (mapView != null)
					key = $"{mapView.ViewableObjectPath}_{mapView.ViewingMode}";
			}
			else if (IsVideoPage)
				key = (Definition as CIMVideoPresentationPage)?.VideoSource?.URI;
			else if (IsImagePage)
				key = (Definition as CIMImagePresentationPage)?.ImageURI;

			// For example, a video page whose source URI is "a.mp4" yields the video-page label
			// followed by "_a.mp4"; an empty or null key leaves the label alone.
			var type = TypeName;
			if (!string.IsNullOrEmpty(key))
				type += "_" + key;

			return type;
		}

		public bool IsDisposed { get; protected set; }
		public void Dispose()
		{
			Definition = null;
			IsDisposed = true;
		}

		#endregion Constructors
	}
}
