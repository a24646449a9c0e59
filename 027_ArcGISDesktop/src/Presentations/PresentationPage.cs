using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Envelope = ArcGIS.Core.Geometry.Envelope;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using PresentationPageUpdateHints = ServiceContracts.PresentationPageUpdateHints;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Presentations
{	
	/// <summary>
	/// Represents a page within a Presentation view
	/// </summary>
	public partial class PresentationPage :
		PropertyChangedBase,
		IElementContainer,
		IElementContainerInternal,
		ISuspendableObservableCollection
	{		
		#region public props & methods

		/// <summary>
		/// The presentation URI.
		/// </summary>
		public string PresentationURI => Presentation?.URI;

		/// <summary>
		/// Returns the type of page.
		/// </summary>
		public PresentationPageType PageType
		{
			get
			{
				// Any definition that is none of the three derived CIM types, including null, is
				// reported as Blank.
				var pageType = PresentationPageType.Blank;

				// The is checks also match subclasses, unlike the exact type tests in IsMapPage
				// and the other Is...Page properties.
				if (Definition is CIMMapPresentationPage)
					pageType = PresentationPageType.Map;
				else if (Definition is CIMImagePresentationPage)
					pageType = PresentationPageType.Image;
				else if (Definition is CIMVideoPresentationPage)
					pageType = PresentationPageType.Video;

				return pageType;
			}
		}

		/// <summary>
		/// The presentation page background color.
		/// </summary>
		public CIMColor BackgroundColor => Definition?.BackgroundColor;

		/// <summary>
		/// Set the background color.
		/// </summary>
		public void SetBackgroundColor(CIMColor backgroundColor)
		{
			// Relies on the wrapper property and the CIM property both being named
			// BackgroundColor; a rename on either side breaks this by-name lookup.
			SetDefinitionProperty(nameof(BackgroundColor), backgroundColor);
		}

		/// <summary>
		/// True if the page will automatically advance after its hold time.
		/// </summary>
		public bool IsAutomaticAdvancement => Definition?.IsAutomaticAdvancement ?? false;

		/// <summary>
		/// Set automatic advancement
		/// </summary>
		public void SetAutomaticAdvancement(bool isAutomaticAdvancement)
		{
			// Relies on the wrapper property and the CIM property sharing the name
			// IsAutomaticAdvancement.
			SetDefinitionProperty(nameof(IsAutomaticAdvancement), isAutomaticAdvancement);
		}

		/// <summary>
		/// True if the page is locked
		/// </summary>
		public bool IsLocked => Definition?.Locked ?? false;

		/// <summary>
		/// Sets the page lock state.
		/// </summary>
		public void SetIsLocked(bool isLocked)
		{
			// Uses the CIM property name Locked rather than the wrapper name IsLocked, because the
			// lookup goes by name on the definition type.
			SetDefinitionProperty(nameof(CIMPresentationPage.Locked), isLocked);			
		}

		/// <summary>
		/// True if the page is visible.
		/// </summary>
		public bool IsVisible => Definition?.Visibility ?? false;

		/// <summary>
		/// Sets the page visibility.
		/// </summary>
		public void SetIsVisible(bool visible)
		{
			SetDefinitionProperty(nameof(CIMPresentationPage.Visibility), visible);
		}

		/// <summary>
		/// The presentation page margin rect.
		/// </summary>
		public CIMMargin Margin => Definition?.Margin;

		/// <summary>
		/// Sets the page margins.  This has the effect of centering or scaling the page within the active view.
		/// </summary>
		public void SetMargin(CIMMargin margin)
		{
			SetDefinitionProperty(nameof(CIMPresentationPage.Margin), margin);
		}

		/// <summary>
		/// The page amount of time to hold content before auto advancing or executing other playback actions.
		/// </summary>
		public double HoldTime => Definition.HoldTime;

		/// <summary>
		/// Set the hold time. 
		/// This is only used if <see cref="IsAutomaticAdvancement"/> is true.
		/// </summary>
		/// <param name="holdTime">The amount of time in seconds to between auto execution of playback actions.</param>
		public void SetHoldTime(double holdTime)
		{
			SetDefinitionProperty(nameof(CIMPresentationPage.HoldTime), holdTime);
		}

		/// <summary>
		/// Page transition properties
		/// </summary>
		public CIMPresentationTransition Transition => Definition.Transition;

		/// <summary>
		/// Set the presentation transition
		/// </summary>
		public void SetTransition(CIMPresentationTransition transition)
		{
			SetDefinitionProperty(nameof(CIMPresentationPage.Transition), transition);
		}

		/// <summary>
		/// Query the page definition
		/// </summary>
		public CIMPresentationPage GetDefinition()
		{
			return PresentationUtils.QueryCIMObject(URI) as CIMPresentationPage;
		}

		/// <summary>
		/// Set a new page definition
		/// </summary>
		public void SetDefinition(CIMPresentationPage cimPresentationPage)
		{
			// Definition changes must run on the worker thread; this check comes before any read
			// of the page state.
			PresentationUtils.EnsureWorkerThread();

			// Without a definition, an open project or an operation manager to record the change,
			// the call does nothing rather than throw.
			if (cimPresentationPage == null || Project.Current == null || ElementContainer?.Map?.OperationManager == null)
				return;

			// Any failure while building or running the operation is swallowed, so callers cannot
			// tell whether the change was applied.
			try
			{
				// no changing from blank to image, etc, etc..
				if (Definition != null && Definition.GetType() != cimPresentationPage.GetType())
					return;
				
				var om = ElementContainer.Map.OperationManager;
				// The old definition is cloned so the operation keeps its own snapshot for undo;
				// NotifyFirstDo asks the operation to raise its notification on the first Do as
				// well as on redo.
				om.Do(new UpdatePresentationPageOperation($"{string.Format(PresentationRes.UpdatePageFmt, TypeName)}", PresentationURI, URI, Definition.Clone(), cimPresentationPage, null)
				{ NotifyFirstDo = true });
			}
			catch (Exception)
			{
			}
		}
		#endregion public props & methods

		#region internal stuff
		/// <summary>
		/// The page URI.
		/// </summary>
		internal string URI { get; private set; }

		/// <summary>
		/// The page definition.
		/// </summary>
		internal CIMPresentationPage Definition { get; private set; }

		/// <summary>
		/// The page thumbnail
		/// </summary>
		internal ImageSource Thumbnail { get; private set; }

		/// <summary>
		/// Indicates whether the page thumbnail has been updated.  
		/// This is useful to tell a view to refresh a thumbnail if it hasn't been updated yet.
		/// </summary>
		internal bool IsThumbnailUpdated { get; private set; }

		/// <summary>
		/// The page index within the Presentation.
		/// </summary>
		internal int Index { get; set; }

		/// <summary>
		/// True if this page is an image page
		/// </summary>
		internal bool IsImagePage
		{
			get { return Definition?.GetType() == typeof(CIMImagePresentationPage); }
		}

		/// <summary>
		/// True if this page is a video page
		/// </summary>
		internal bool IsVideoPage
		{
			get { return Definition?.GetType() == typeof(CIMVideoPresentationPage); }
		}

		/// <summary>
		/// True if this page is a map page
		/// </summary>
		internal bool IsMapPage
		{
			get { return Definition?.GetType() == typeof(CIMMapPresentationPage); }
		}

		/// <summary>
		/// True if this is a blank page
		/// </summary>
		internal bool IsBlankPage
		{
		    // Exact type match, so a page whose definition is a derived CIM page type is never
		    // treated as blank.
		    get { return Definition?.GetType() == typeof(CIMPresentationPage); }
		}

		/// <summary>
		/// True if this pages data source is broken
		/// </summary>
		private bool _isBrokenDataSource = false;
		internal virtual bool IsBrokenDataSource
		{
			get { return _isBrokenDataSource; }
			set { SetProperty(ref _isBrokenDataSource, value); }
		}

		/// <summary>
		/// True if page can repair its data source
		/// </summary>
		internal virtual bool CanRepairDataSource
		{
			get { return false; }
		}

		/// <summary>
		/// The page's graphics layer that contains Presentation elements
		/// </summary>
		private GraphicsLayer _elementContainer;
		internal GraphicsLayer ElementContainer
		{
			get { return _elementContainer; }
			set
			{
				// The handler is removed from the old container before it is added to the new one,
				// so assigning the same container again never doubles the subscription.
				if (_elementContainer != value)
				{
					(_elementContainer as IElementContainerInternal)?.Instance.CollectionChanged -= Element_CollectionChanged;
					(value as IElementContainerInternal)?.Instance.CollectionChanged += Element_CollectionChanged;
				}
				_elementContainer = value;

				// Runs on every assignment, even when the container is unchanged, so every
				// presentation element present points back to this page.
				ResetElementHost();
			}
		}
		private void ResetElementHost()
		{
			if (ElementContainer == null)
				return;

			foreach (Element e in ElementContainer.GetElements())
				(e as IPresentationElement)?.SetHost(this);
		}

		private void Element_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only additions are handled one by one. Reset and Replace rescan every element, and
			// removals need no host update.
			if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems?.Count > 0)
			{
				foreach (var item in e.NewItems)
					(item as IPresentationElement)?.SetHost(this);
			}
			else if (e.Action == NotifyCollectionChangedAction.Reset || e.Action == NotifyCollectionChangedAction.Replace)
				ResetElementHost();
		}

		/// <summary>
		/// The page type name.
		/// </summary>
		internal string TypeName
		{
			get
			{
				if (Definition is CIMMapPresentationPage)
					return PresentationRes.MapPage;
				else if (Definition is CIMImagePresentationPage)
					return PresentationRes.ImagePage;
				else if (Definition is CIMVideoPresentationPage)
					return PresentationRes.VideoPage;
				return PresentationRes.BlankPage;
			}
		}
		internal BlankPageTemplateType BlankTemplate { get; set; }

		/// <summary>
		/// The speaker notes.
		/// </summary>
		internal string SpeakerNotes => Definition?.SpeakerNotes ?? string.Empty;

		/// <summary>
		/// Called when the presentation page has been updated in ArcGIS Pro.
		/// </summary>
		internal virtual bool OnDefinitionUpdated(CIMPresentationPage definition, ref List<PresentationPageUpdateHints> hints)
		{
			// Compares serialized JSON so that a definition equal in content does not raise change
			// notifications. When both sides are null this returns false early.
			if (definition == null || Definition?.ToJson() == definition.ToJson())
				return false;

			// Speaker notes are compared before Definition is replaced, because after the
			// assignment the old value is gone.
			var speakerNotesUpdated = definition.SpeakerNotes != Definition?.SpeakerNotes;

			// Hints are gathered while the old definition is still in place, so overrides can
			// compare the old definition with the new one.
			CheckUpdateHints(definition, ref hints);

			Definition = (CIMPresentationPage)definition;

			// Notifications are raised only after Definition is assigned, so listeners read the
			// new values.
			NotifyPropertyChanged(nameof(IsVisible));
			NotifyPropertyChanged(nameof(IsLocked));
			NotifyPropertyChanged(nameof(CanRepairDataSource));
			NotifyPropertyChanged(nameof(IsBrokenDataSource));
			if (speakerNotesUpdated)
				NotifyPropertyChanged(nameof(SpeakerNotes));

			return true;
		}

		/// <summary>
		/// Called when the part has updated a thumbnail
		/// </summary>
		internal void OnThumbnailUpdated(BitmapSource imageSource, bool isNew = false)
		{
			// The updated flag is only ever set here and never cleared by this class. Passing
			// isNew false just swaps the image.
			if (isNew)
				IsThumbnailUpdated = true;
			Thumbnail = imageSource;
		}

		/// <summary>
		/// The presentation layer
		/// </summary>
		internal Presentation Presentation { get; private set; }

		protected PresentationPage(Presentation presentation, string pageURI, CIMPresentationPage definition)
		{
			Presentation = presentation;
			URI = pageURI;
			Definition = definition;
			IsDisposed = false;
		}

		internal static PresentationPage Create(Presentation presentation, string pageURI, CIMPresentationPage definition)
		{
			// The most specific page wrapper is chosen from the definition's CIM type. Any other
			// definition, including null, gets the base page.
			if (definition is CIMMapPresentationPage)
				return new MapPresentationPage(presentation, pageURI, definition);
			else if (definition is CIMImagePresentationPage)
				return new ImagePresentationPage(presentation, pageURI, definition);
			else if (definition is CIMVideoPresentationPage)
				return new VideoPresentationPage(presentation, pageURI, definition);
		
			return new PresentationPage(presentation, pageURI, definition);
		}

		/// <summary>
		/// Returns a key for the specific page.
		/// The key is build off of the specific page type and source.
		/// </summary>
		internal string GetPageKey()
		{
			// Pages with no data source, or with an empty one, get a key of the type name alone,
			// for example "Blank Page".
			var dsURI = string.Empty;

			if (IsMapPage)
			{
				var mapDef = (Definition as CIMMapPresentationPage);

				var cimMapView = mapDef?.MapView?.MapView;
				if (cimMapView != null)
					dsURI = cimMapView.ViewableObjectPath + @"_" + cimMapView.ViewingMode.ToString();
			}
			else if (IsVideoPage)
			{
				var videoDef = (Definition as CIMVideoPresentationPage);

				dsURI = videoDef?.VideoSource?.URI;
			}
			else if (IsImagePage)
			{
				var imgDef = (Definition as CIMImagePresentationPage);
				dsURI = imgDef?.ImageURI;
			}

			var key = TypeName;
			if (!string.IsNullOrEmpty(dsURI))
				key = TypeName + "_" + dsURI;
			return key;
		} // GetPageKey		

		/// <summary>
		/// Derived page types can override this to find properties declared on their own CIM
		/// subtype, which the base CIMPresentationPage type does not expose.
		/// </summary>
		protected virtual PropertyInfo GetDefinitionProperty(string propName)
		{
			return typeof(CIMPresentationPage).GetProperty(propName);
		}

		/// <summary>
		/// Update the definition.
		/// </summary>
		protected void SetDefinitionProperty(string propName, object value)
		{
			PresentationUtils.EnsureWorkerThread();

			if (Definition == null)
				return;

			// The property is looked up by name at run time. A name that matches no property of
			// the definition type makes the setter a silent no-op, so renaming a CIM property
			// breaks the matching Set method without a compile error.
			var defProp = GetDefinitionProperty(propName);
			if (defProp == null)
				return;

			// The live definition is never edited in place. A clone gets the new value and goes
			// through SetDefinition, so the change is undoable and Definition is only replaced
			// when the update comes back through OnDefinitionUpdated.
			var cimPostAttribs = Definition.Clone();
			defProp.SetValue(cimPostAttribs, value);

			SetDefinition(cimPostAttribs);
		}

		internal virtual void CheckUpdateHints(CIMPresentationPage newDefinition, ref List<PresentationPageUpdateHints> hints)
		{
		}

		/// <summary>
		/// Returns true if this page has already been disposed of.
		/// </summary>
		internal bool IsDisposed { get; private set; }

		/// <summary>
		/// Clean up any playback resources.
		/// </summary>
		internal void Dispose()
		{
			// Only the definition is dropped here, so Definition-based getters go back to their
			// defaults afterwards. HoldTime and Transition read Definition without a null check.
			Definition = null;
			IsDisposed = true;
		}

		/// <summary>
		/// Each internal container member forwards to the page's graphics layer. These casts assume
		/// that a graphics layer is set.
		/// </summary>
		ElementCollection IElementContainerInternal.Instance => ((IElementContainerInternal)ElementContainer).Instance;

		void IElementContainerInternal.SetCacheDirty()
		{
			((IElementContainerInternal)ElementContainer).SetCacheDirty();
		}

		ArcGIS.Desktop.Mapping.IElement IElementContainerInternal.SelectedElement => ((IElementContainerInternal)ElementContainer).SelectedElement;

		string[] IElementContainerInternal.SelectedElementNames => ((IElementContainerInternal)ElementContainer).SelectedElementNames;

		void IElementContainerInternal.SelectElements(System.Collections.Generic.IEnumerable<string> names, bool syncViewer, bool syncTOC) => ((IElementContainerInternal)ElementContainer).SelectElements(names, syncViewer, syncTOC);

		void IElementContainerInternal.InsertElements(ArcGIS.Desktop.Mapping.IElement[] elements, int[] indices)
		{
			((IElementContainerInternal)ElementContainer).InsertElements(elements, indices);
		}

		string IElementContainerInternal.URI => ((IElementContainerInternal)ElementContainer).URI;

		int IElementContainerInternal.UnitID => ((IElementContainerInternal)ElementContainer).UnitID;

		WKSEnvelope IElementContainerInternal.Extent => ((IElementContainerInternal)ElementContainer).Extent;

		OperationManager IElementContainerInternal.OperationManager => ((IElementContainerInternal)ElementContainer).OperationManager;

		void IElementContainerInternal.SetCallbackElementClipboard(IElementClipboard elementClipboard)
		{
			((IElementContainerInternal)ElementContainer).SetCallbackElementClipboard(elementClipboard);
		}

		/// <summary>
		/// Suspending notifications on the page suspends them on the underlying graphics layer.
		/// </summary>
		bool ISuspendableObservableCollection.IsNotificationSuspended
		{
			get { return ((ISuspendableObservableCollection)ElementContainer).IsNotificationSuspended; }
			set { ((ISuspendableObservableCollection)ElementContainer).IsNotificationSuspended = value; }
		}
		#endregion internal stuff
	}
}
