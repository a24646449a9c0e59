/*
 * Shared base for the add-feature view models. After InitListeners subscribes to inspection viewer
 * events and geometry-sketched events, each sketch whose type matches the creation info's hint
 * goes to the subclass's OnUserAddAsync. In both add view models, that call draws the sketch
 * through DrawUserSketchInspectionGraphicAsync, which replaces all overlays, draws the symbolized
 * geometry and records it as the current entry feature and as the image's cached sketch.
 * SetCreationInfo must run before sketch events arrive, since the hint is read from the creation
 * info. Creation is allowed only while no entry field is invalid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Creation.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;

internal abstract class InspectionFeatureViewModel : InspectionViewerConfigurationAwareViewModel
{
	/// <summary>
	/// Set by SetCreationInfo and supplies both the sketch hint and the image-marking call.
	/// </summary>
	private AddFeatureCreationInfo _featureCreationInfo;

	private SubscriptionToken _inspectionEventSubscriptionToken;

	private SubscriptionToken _inspectionSketchEventSubscriptionToken;

	private bool _isFreehand;

	protected abstract IReadOnlyList<string> ValidToolContextIds { get; }

	protected abstract Task OnUserAddAsync(IImageSourceInfo image, InspectionFeatureEntryGeometryInfo feature);

	internal InspectionViewerSketchType AddEventHint => _featureCreationInfo.AddEventHint;

	/// <summary>
	/// Read from the shared current inspection state, so every add view model sees the same entry
	/// rows.
	/// </summary>
	public IReadOnlyList<AddEntryFieldAndValueInfo> EntryFields => CurrentInspectionState.Instance.EntryFields;

	public RelayCommand ToggleFreehandCommand { get; set; }

	public virtual bool IsFreehandEnabled => false;

	public bool IsFreehand => _isFreehand;

	internal void SetCreationInfo(AddFeatureCreationInfo featureCreationInfo)
	{
		_featureCreationInfo = featureCreationInfo;
	}

	internal InspectionFeatureViewModel()
	{
	}

	~InspectionFeatureViewModel()
	{
		Dispose();
	}

	public override void Dispose()
	{
		base.Dispose();
		ClearListeners();
	}

	protected override void InitListeners()
	{
		base.InitListeners();
		// The tokens are kept so that ClearListeners can unsubscribe both handlers when the view
		// model is disposed.
		_inspectionEventSubscriptionToken = InspectionViewerEvent.Subscribe(async delegate(InspectionViewerEventArgs args)
		{
			await HandleInspectionViewerEventAsync(args);
		}, keepSubscriberAlive: false);
		_inspectionSketchEventSubscriptionToken = InspectionViewerGeometrySketchedEvent.Subscribe(async delegate(InspectionViewerGeometrySketchedEventArgs args)
		{
			await HandleInspectionSketchedEventAsync(args);
		}, keepSubscriberAlive: false);
	}

	private void ClearListeners()
	{
		if (_inspectionEventSubscriptionToken != null)
		{
			InspectionViewerEvent.Unsubscribe(_inspectionEventSubscriptionToken);
			_inspectionEventSubscriptionToken = null;
		}
		if (_inspectionSketchEventSubscriptionToken != null)
		{
			InspectionViewerGeometrySketchedEvent.Unsubscribe(_inspectionSketchEventSubscriptionToken);
			_inspectionSketchEventSubscriptionToken = null;
		}
	}

	protected virtual Task HandleInspectionSketchedEventAsync(InspectionViewerGeometrySketchedEventArgs args)
	{
		if (args == null)
		{
			return Task.CompletedTask;
		}
		// Comparing against AddEventHint reads the creation info, so that info must already be set
		// when this runs.
		if (args.SketchType == AddEventHint)
		{
			return OnUserAddAsync(args.Image, args.Feature);
		}
		return Task.CompletedTask;
	}

	internal async Task HandleToggleFreehandAsync()
	{
		_isFreehand = !_isFreehand;
		NotifyPropertyChanged("IsFreehand");
		// The active tool is deactivated and the image location re-marked on the queued task only
		// when that tool is one of this view model's tools; otherwise only the flag and its
		// notification change.
		if (EventingSketchTool.IsActive && 
		    ValidToolContextIds.Contains(EventingSketchTool.ToolContextID))
		{
			await QueuedTask.Run(async () =>
			{
				await EventingSketchTool.DeactivateAsync();
				await MarkImageLocationAsync();
			});
		}
	}

	protected virtual Task HandleInspectionViewerEventAsync(InspectionViewerEventArgs args)
	{
		if (args != null && args.Hint == InpsectionViewerEventHint.AllInspectionFeaturesDeleted)
		{
			return Cancel();
		}
		return Task.CompletedTask;
	}

	internal async Task ShowImageImageViewerAndMarkLocationAsync()
	{
		await InspectionController.Instance.ShowInspectionViewerAsync();
		await MarkImageLocationAsync();
	}

	private async Task MarkImageLocationAsync()
	{
		bool showImage = false;
		if (_featureCreationInfo != null)
		{
			// Prefers the geometry of the active inspection feature and falls back to the entry
			// feature being sketched.
			InspectionFeatureEntryGeometryInfo feature = CurrentInspectionState.Instance.CurrentActiveInspectionFeature?.SourceEntity?.GeometryInfo ?? CurrentInspectionState.Instance.CurrentInspectionEntryFeature;
			if (feature != null)
			{
				showImage = true;
				// The image is shown only when a feature exists and its image differs from the one
				// already in the viewer; with no feature, showImage stays false.
				if (feature.ImageSource != null && InspectionViewerMapPaneController.Instance.CurrentInspectionViewerImage != null && feature.ImageSource.InspectionImageId == InspectionViewerMapPaneController.Instance.CurrentInspectionViewerImage.ImageSourceId)
				{
					showImage = false;
				}
			}
			await _featureCreationInfo.MarkImageLocationAsync(showImage);
		}
	}

	internal async Task DrawUserSketchInspectionGraphicAsync(IImageSourceInfo image, InspectionFeatureEntryGeometryInfo feature)
	{
		if (image != null)
		{
			// Clearing every overlay first leaves only one user sketch visible at a time, and
			// nothing happens when image is null.
			await InspectionViewerMapPaneController.Instance.ClearAllInspectionOverlaysAsync();
			CIMColor color = InspectionViewerMapPaneController.Instance.GetCurrentInspectionStateSymbolizedDomainColor();
			await QueuedTask.Run(async () =>
			{
				await InspectionViewerMapPaneController.Instance.OverlayInspectionGeometryAsync(feature, await feature.SymbolAsync(color, highlighed: false));
			});
			CurrentInspectionState.Instance.CurrentInspectionEntryFeature = feature;
			// The sketch is cached under the image source id after the overlay is drawn.
			CurrentInspectionState.Instance.CacheInspectionSketchForImage(image.ImageSourceId, feature);
		}
	}

	internal override bool CanCreate()
	{
		// An empty entry list has no invalid row, so creation is allowed.
		return EntryFields.FirstOrDefault((AddEntryFieldAndValueInfo x) => x.IsInvalid) == null;
	}

	internal override async Task Cancel()
	{
		// Sketching is cancelled before OnConfigurationSetAsync reapplies the configuration to the
		// view.
		await InspectionViewerMapPaneController.Instance.CancelSketchingForInspectionToolsAsync();
		await OnConfigurationSetAsync();
	}
}
