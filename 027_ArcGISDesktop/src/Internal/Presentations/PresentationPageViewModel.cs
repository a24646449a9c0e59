/*
 * Wraps one presentation page for binding: it turns the page's change events into UI-thread
 * property notifications and derives thumbnails, icons, background, transition settings and
 * plain-text speaker notes from the page definition. Create picks a map, image, video or base view
 * model from the page kind. Subclasses hook in through the virtual members for presenting, hold
 * time and data source repair. RepairDataSource asks UpdatePageSource for a new definition and, if
 * there is one, applies it through the presentation's operation manager.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Presentations;

using ServiceContracts;
using ArcGIS.Core.Internal.CIM;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class PresentationPageViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
	{
		/// <summary>
		/// Page number shown through Label and Title.
		/// </summary>
		protected int _index;
		protected bool _isSelected;
		protected bool _dropBefore;
		protected bool _dropAfter;
		protected bool _isReadyForPresenting;
		/// <summary>
		/// Shared by all instances and created lazily on first use.
		/// </summary>
		protected static BitmapSource _defaultBlankPageThumbnail;
		protected PresentationPage _page;
		protected bool _isActive;
		protected RelayCommand _repairDataSourceCmd;

		protected Color _background = Colors.Transparent;
		protected Brush _backgroundBrush = Brushes.Transparent;
		protected string _presentablePageLabel = string.Empty;

		public bool IsTimerPaused { get; protected set; } = true;

		protected PresentationPageViewModel(PresentationPage page, int index)
		{
			Page = page;
			_index = index;
		}

		/// <summary>
		/// The underlying Presentation Page
		/// </summary>
		public PresentationPage Page
		{
			get { return _page; }
			set
			{
				// The handler is detached from the old page before the swap, so a replaced page no
				// longer raises notifications here and reassigning the same page does not attach
				// it twice.
				if (_page != null)
					_page.PropertyChanged -= Page_PropertyChanged;

				_page = value;

				if (_page != null)
					_page.PropertyChanged += Page_PropertyChanged;
			}
		}

		/// <summary>
		/// True if the page contains any time animation
		/// that we should be concerned with
		/// </summary>
		public bool HasTime { get; protected set; }

		/// <summary>
		/// True if the page contains any range animation
		/// that we should be concerned with
		/// </summary>
		public bool HasRange { get; protected set; }

		/// <summary>
		/// Handles our internal PresentationPage events.
		/// This will then generate PropertyChanged events so that our external binding view model will know
		/// to update the view.
		/// </summary>
		private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Page events may arrive off the UI thread, so the notification is raised on the
			// dispatcher.
			ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
			{
				// Properties without a corresponding property in this VM aren't updated in the ui
				var prop = GetType().GetProperty(e.PropertyName);
				if (prop == null) return;
				NotifyPropertyChanged(e.PropertyName);
			}, DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// A default thumbnail used when we can't get a thumbnail from the page.
		/// This is a 1x1 white image.
		/// </summary>
		protected static BitmapSource DefaultBlankPageThumbnail
		{
			get
			{
				if (_defaultBlankPageThumbnail == null)
				{
					var pixelFormat = System.Windows.Media.PixelFormats.Bgra32;
					var pixel = new byte[] { 255, 255, 255, 255 };
					// The stride is 32 bits / 8 = 4 bytes, which is one Bgra32 pixel per row.
					var thumb = System.Windows.Media.Imaging.BitmapSource.Create(1,1,96,96,pixelFormat, null, pixel,pixelFormat.BitsPerPixel/8);
					// Freezing makes the shared bitmap read-only and usable from any thread.
					thumb.Freeze();
					_defaultBlankPageThumbnail = thumb;
				}
				return _defaultBlankPageThumbnail;
			}
		}

		public ImageSource Thumbnail
		{
			get
			{
				// The checks run in order: no definition gives null, then the page's own
				// thumbnail, then null for blank pages, and otherwise the 32 px page-type icon.
				if (Page?.Definition == null)
					return null;

				if (Page.Thumbnail != null)
					return Page.Thumbnail;

				if (IsBlankPage)
					return null;

				return  DefaultThumbnail;
			}
		}

		public ImageSource PageTypeThumbnail
		{
			get
			{
				if (Page?.Definition == null)
					return null;

				//define page type here for now (since we won't have page type without definition in has page)
				var pageType = PresentationPageType.Blank;
				// Blank, video and image pages get a fixed 16 px type icon. Any other page counts
				// as a map, and its icon depends on the viewing mode, which defaults to Map when
				// the page is not a MapPresentationPage.
				if (Page.IsBlankPage)
					pageType = PresentationPageType.Blank;
				else if (Page.IsVideoPage)
					pageType = PresentationPageType.Video;
				else if (Page.IsImagePage)
					pageType = PresentationPageType.Image;
				else
					pageType = PresentationPageType.Map;

				if (pageType != PresentationPageType.Map)
				{
					var source = PresentationUtils.GetPageIcon(pageType, 16);
					return source;
				}

				var viewingMode = (Page as MapPresentationPage)?.ViewingMode ?? MapViewingMode.Map;

				return PresentationUtils.GetMapPageIcon(viewingMode, 16);
			}
		}

		public int Index
		{
			get { return _index; }
			set
			{
				_index = value;
				// Label is derived from _index, so Label's notification is the one that bindings
				// need.
				NotifyPropertyChanged("Label");
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				NotifyPropertyChanged("IsSelected");
			}
		}

		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				SetProperty(ref _isActive, value, () => IsActive);
			}
		}

		public string Label => _index.ToString();

		public string PresentablePageLabel
		{
			get { return _presentablePageLabel; }
			set
			{
				SetProperty(ref _presentablePageLabel, value, () => PresentablePageLabel);
			}
		}

		public string Title
		{
			get {return string.Format(PresentationRes.PageIndexFmt, Label ?? string.Empty);	}
		}

		public bool IsBlankPage
		{
			get
			{
				return Page.IsBlankPage;
			}

		}
		public string TypeName => Page.TypeName;

		public bool DropBefore
		{
			get { return _dropBefore; }
			set
			{
				_dropBefore = value;
				NotifyPropertyChanged("DropBefore");
			}
		}

		public bool DropAfter
		{
			get { return _dropAfter; }
			set
			{
				_dropAfter = value;
				NotifyPropertyChanged("DropAfter");
			}
		}

		public Brush BackgroundBrush
		{
			get { return _backgroundBrush; }
			private set
			{
				SetProperty(ref _backgroundBrush, value, () => BackgroundBrush);
			}
		}

		public virtual bool IsBrokenDataSource => Page?.IsBrokenDataSource ?? false;

		public virtual bool IsVisible => Page?.IsVisible ?? false;

		public virtual bool IsLocked => Page?.IsLocked ?? false;

		public virtual bool CanRepairDataSource => Page?.CanRepairDataSource ?? false;

		/// <summary>
		/// Gets the page background.
		/// Updates the BackgroundBrush and returns the background color
		/// </summary>
		public CIMRGBColor LoadBackgroundColor(IColorMgmtArgsInterop colorMgmtArgsInterop)
		{
			// White is the default. A converted color replaces it only when its alpha is above 0,
			// so a fully transparent page background still shows as white.
			var background = new CIMRGBColor() { Alpha = 100, R = 255, G = 255, B = 255 };
			if (Page?.Definition?.BackgroundColor != null)
			{
				var backEntry = ColorHelper.ConvertToRGB(Page.Definition.BackgroundColor, colorMgmtArgsInterop);
				if (backEntry.Alpha > 0)
					background = backEntry;
			}
			// The brush is built from RGB only, so it is opaque whatever alpha the returned color
			// has.
			var mediacolor = Color.FromRgb((byte)background.R, (byte)background.G, (byte)background.B);
			BackgroundBrush = new SolidColorBrush(mediacolor);
			return background;
		}

		public ImageSource DefaultThumbnail
		{
			get
			{
				if (Page?.Definition == null)
					return null;

				//define page type here for now (since we won't have page type without definition in has page)
				var pageType = PresentationPageType.Blank;
				// Map is checked first here, then image, then video. Any other page falls back to
				// the blank icon at 32 px.
				if (Page.IsMapPage)
					pageType = PresentationPageType.Map;
				else if (Page.IsImagePage)
					pageType = PresentationPageType.Image;
				else if (Page.IsVideoPage)
					pageType = PresentationPageType.Video;

				var source = PresentationUtils.GetPageIcon(pageType, 32);
				return source;
			}
		}

		public void UpdateThumbnail(BitmapSource thumbnail)
		{
			// The new image is stored on the page first, so the Thumbnail getter returns it when
			// the view re-reads after the notification.
			Page.OnThumbnailUpdated(thumbnail, true);
			NotifyPropertyChanged("Thumbnail");
		}

		public MapViewInternal MapView
		{
			get
			{
				if (Page is MapPresentationPage mapPage)
					return mapPage.MapView;

				return null;
			}
		}

		public static PresentationPageViewModel Create(PresentationPage page, int index)
		{
			// The constructor is protected, so this factory creates the view models. The page kind
			// is tested in the order map, image, video, and any other page gets the base class.
			if (page.IsMapPage)
			{
				return new MapPageViewModel(page, index);
			}
			else if (page.IsImagePage)
			{
				return new ImagePageViewModel(page, index);
			}
			else if (page.IsVideoPage)
			{
				return new VideoPageViewModel(page, index);
			}

			return new PresentationPageViewModel(page, index);
		}

		/// <summary>
		/// Called when the Underlying Page is Updated...
		/// Updates View accordingly
		/// </summary>
		public virtual void OnPageUpdated(IColorMgmtArgsInterop colorMgmtArgsInterop)
		{
			// Subclasses that override this call it to keep the icon and background current.
			NotifyPropertyChanged("PageTypeThumbnail");
			// update background
			LoadBackgroundColor(colorMgmtArgsInterop);
		}

		public ICommand RepairDataSourceCmd
		{
			get
			{
				// Built once and cached. The execute parameter is expected to be the owning
				// PresentationViewModel, and the command is only enabled while the page reports it
				// can repair its data source.
				return _repairDataSourceCmd ??
					   (_repairDataSourceCmd = new RelayCommand(
						   (object presentationViewModel) =>
						   {
							   RepairDataSource(presentationViewModel);
						   },
						   () =>
						   {
							   return Page.CanRepairDataSource;
						   },
						   true, true));
			}
		}

		public virtual string BrokenSourceTooltip => string.Empty;

		protected virtual async void RepairDataSource(object presentationViewModel)
		{
			var vm = presentationViewModel as PresentationViewModel;
			// Without an owning view model and its operation manager, the change can't be
			// recorded, so nothing happens.
			if (vm == null || vm.OperationManager == null)
				return;

			// The base UpdatePageSource returns no definition, so repair only does something in
			// subclasses that override it.
			var (sourceUpdated, updatedPageDef) = await UpdatePageSource();
			if (updatedPageDef == null)
				return;

			var operationManager = vm.OperationManager;

			// A clone of the current definition is the prior state and the new definition is the
			// target, so the operation manager holds both states of the change.
			var updateOp = new UpdatePresentationPageOperation(
				string.Format(PresentationRes.UpdatePageFmt, TypeName),
				Page.PresentationURI, Page.URI, Page.Definition.Clone(), updatedPageDef);

			updateOp.NotifyFirstDo = true;
			try
			{
				// Any failure of the operation is swallowed, and OnDataSourceRepaired still runs
				// afterwards with the new definition.
				await operationManager.DoAsync(updateOp);
			}
			catch (Exception)
			{
			}

			this.OnDataSourceRepaired(updatedPageDef);
		}

		protected virtual void OnDataSourceRepaired(CIMPresentationPage updatedPageDef)
		{
		}

		protected virtual Task<(bool sourceUpdated, CIMPresentationPage updatedPageDef)> UpdatePageSource()
		{
			CIMPresentationPage updatedPageDef = null;
			return Task.FromResult((false, updatedPageDef));
		}

		public PresentationTransitionType TransitionType
		{
			get
			{
				return Page?.Definition?.Transition?.TransitionType ?? PresentationTransitionType.None;
			}
		}

		public SwipeDirection SwipeDirection
		{
			get
			{
				return Page?.Definition?.Transition?.SwipeDirection ?? SwipeDirection.Left;
			}
		}

		public AnimationTransition FlyTransitionMode
		{
			get
			{
				return Page?.Definition?.Transition?.FlyTransitionMode ?? AnimationTransition.FlyRotate;
			}
		}

		public TransitionParams TransitionTypeParams(PresentationViewModel vm)
		{
			// The owning view model decides the effective transition, which can differ from this
			// page's own TransitionType. With no view model, the transition is None. Only Swipe
			// carries a direction and only Fly carries a mode.
			PresentationTransitionType transitionType = vm?.EffectiveTransitionTypeOfPage(this) ?? PresentationTransitionType.None;

			if (transitionType == PresentationTransitionType.Swipe)
			{
				return new TransitionParams(transitionType, SwipeDirection);
			}
			else if (transitionType == PresentationTransitionType.Fly)
			{
				return new TransitionParams(transitionType, FlyTransitionMode);
			}
			return new TransitionParams(transitionType);
		}

		public double TransitionDuration
		{
			get
			{
				// This follows the page's own transition type, not the effective one.
				if (TransitionType == PresentationTransitionType.None)
					return 0;

				double duration = Page?.Definition?.Transition?.Duration ?? 0;
				// NaN and infinite durations become 0 and anything over 60 is capped, so a stored
				// 90 gives 60.
				if (double.IsNaN(duration) || double.IsInfinity(duration)) duration = 0;
				if (duration > 60) duration = 60;
				return duration;
			}
		}

		public virtual double EffectiveHoldTime
		{
			get
			{
				// Pages without automatic advancement hold forever, reported as 0. A definition
				// must be present here.
				if (!Page.Definition.IsAutomaticAdvancement)
					return 0;

				return Page.Definition.HoldTime;
			}
		}

		public virtual void PlayPage()
		{
			IsTimerPaused = false;
		}

		public virtual void PausePage()
		{
			IsTimerPaused = true;
		}

		public virtual bool IsReadyForPresenting
		{
			get { return _isReadyForPresenting; }
			protected set { _isReadyForPresenting = value; }
		}

		public bool IsPresenting { get; protected set; }

		/// <summary>
		/// The base page is ready at once. Subclasses can override this to prepare asynchronously
		/// before presenting.
		/// </summary>
		public virtual Task StartPresenting()
		{
			IsPresenting = true;
			IsTimerPaused = false;
			IsReadyForPresenting = true;
			return Task.CompletedTask;
		}

		public virtual void EndPresenting()
		{
			IsPresenting = false;
			// The timer flag returns to its paused default on end, so a page that ended
			// presenting does not report a running timer.
			IsTimerPaused = true;
			IsReadyForPresenting = false;
		}

		public string CleanSpeakerNotes
		{
			get
			{
				// Notes are parsed as XAML flow document markup and reduced to text without
				// trailing line breaks. Any failure returns the raw string: plain text such as
				// "Hello" is not valid XML and comes back unchanged, and null notes make
				// StringReader throw, which gives null. The parse runs again on every read,
				// including through HasSpeakerNotes.
				string text = Page?.SpeakerNotes;
				try
				{
					using (var stringReader = new System.IO.StringReader(text))
					{
						using (var xmlReader = System.Xml.XmlReader.Create(stringReader))
						{
							var flowDoc = LoadFlowDocument(xmlReader);
							text = new System.Windows.Documents.TextRange(flowDoc.ContentStart, flowDoc.ContentEnd).Text;
							text = text.TrimEnd('\r', '\n');
						}
					}
				}
				catch (Exception)
				{
				}

				return text;

			}
		}

		public bool HasSpeakerNotes => !string.IsNullOrWhiteSpace(CleanSpeakerNotes);

		/// <summary>
		/// Builds the document node by node through a XAML object writer and throws on any element
		/// whose type can't be resolved or is neither a FrameworkContentElement nor a Freezable.
		/// For example, a Button in the markup stops the load before it is created.
		/// </summary>
		private static System.Windows.Documents.FlowDocument LoadFlowDocument(System.Xml.XmlReader xmlReader)
		{
			var schemaContext = System.Windows.Markup.XamlReader.GetWpfSchemaContext();
			using (var xamlReader = new System.Xaml.XamlXmlReader(xmlReader, schemaContext))
			using (var objectWriter = new System.Xaml.XamlObjectWriter(schemaContext))
			{
				while (xamlReader.Read())
				{
					if (xamlReader.NodeType == System.Xaml.XamlNodeType.StartObject)
					{
						var type = xamlReader.Type?.UnderlyingType;
						if (type == null ||
							!(typeof(System.Windows.FrameworkContentElement).IsAssignableFrom(type) ||
							  typeof(System.Windows.Freezable).IsAssignableFrom(type)))
							throw new System.Xaml.XamlObjectWriterException("Unsupported element in document content.");
					}
					objectWriter.WriteNode(xamlReader);
				}
				// A root other than FlowDocument yields null, and the caller's use of ContentStart
				// then throws into its catch, which keeps the raw notes.
				return objectWriter.Result as System.Windows.Documents.FlowDocument;
			}
		}
	}
}
