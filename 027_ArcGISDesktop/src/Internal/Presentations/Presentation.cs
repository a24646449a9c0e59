/*
 * Wraps presentation pages of map, media, image and video kinds, plus a holder for page export
 * settings. The map page snapshots a live map view and compares it with its stored definition, so
 * that a change yields an undoable page update operation while an unchanged view yields null. It
 * also matches the page's per-layer visibility overrides against the layers now in the map and
 * walks the layer tree to find each layer's effective visibility. When asked, it writes the result
 * back through the presentation service or as an undo operation. Media pages keep dirty flags that
 * the image and video subclasses raise when a definition update changes the source or the time
 * range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Presentations;
using System.IO;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Presentations;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class MapPresentationPage : PresentationPage
	{
		#region Properties
		/// <summary>
		/// Reads and writes through the definition's nested map view; the getter yields null and
		/// the setter does nothing when the definition is not a map page or any link in the chain
		/// is null.
		/// </summary>
		public ArcGIS.Core.CIM.CIMViewCamera Camera
		{
			get
			{
				return (Definition as CIMMapPresentationPage)?.MapView?.MapView?.Camera;
			}
			set
			{
				if ((Definition as CIMMapPresentationPage)?.MapView?.MapView is CIMMapView mapView)
					mapView.Camera = value;
			}
		}

		public CIMMapView CIMMapView => (Definition as CIMMapPresentationPage)?.MapView?.MapView;

		public MapViewingMode? ViewingMode => (Definition as CIMMapPresentationPage)?.MapView?.MapView?.ViewingMode;

		public string MapURI => (Definition as CIMMapPresentationPage)?.MapView?.MapView?.ViewableObjectPath;

		/// <summary>
		/// A null ViewingMode gives false, so such pages take the 3D camera comparison path in
		/// CreateMapViewUpdateOperation.
		/// </summary>
		public bool Is2D => ViewingMode is MapViewingMode.Map or MapViewingMode.MapStereo;

		public PresentationSubView MapView { get; set; }
		/// <summary>
		/// Starts true and is recomputed only by SetLayerOverridesToView.
		/// </summary>
		public bool HasVisibleDataLayers { get; private set; } = true;

		public bool IsMarginDirty { get; set; }
		public bool CanCommit { get; set; }
		#endregion

		#region Constructors
		public MapPresentationPage(string presentationURI, string uri, ArcGIS.Core.CIM.CIMPresentationPage definition)
			: base(presentationURI, uri, definition)
		{
		}
		#endregion

		#region Operations

		/// <summary>
		/// Returns null when commits are disallowed, when the definition is not a map page, or when
		/// the live view matches the stored one. Otherwise it writes the new map view into
		/// Definition and returns an operation holding before and after copies of the page.
		/// </summary>
		public UpdatePresentationPageOperation CreateMapViewUpdateOperation(MapViewInternal mapView, double dpi, string message)
		{
			if (!CanCommit)
				return null;

			var page = Definition as CIMMapPresentationPage;
			if (page is null)
				return null;

			var serializedMapView = new CIMMapView();
			// The live view is serialized into a fresh CIMMapView so it can be compared with the
			// stored definition's view.
			mapView.QueryDefinition(serializedMapView);

			var newMapView = page?.MapView?.MapView;
			var sr = mapView.SpatialReference;

			var prevCam = newMapView?.Camera;
			var camera = serializedMapView.Camera;
			var onlyCamChanged = false;
			// The flag turns true whenever the cameras differ beyond what the comparison helpers
			// allow; a true flag skips the deep comparison below.
			if (Is2D)
			{
				if (!PresentationUtils.IsEqual2DCamera(prevCam, camera, sr))
					onlyCamChanged = true;
				else
				{
					//Account for viewport resizing
					var camDeltaWidth = Convert.ToInt32(Math.Abs(((prevCam.ViewportWidth - camera.ViewportWidth) * (100 / camera.Scale / 2.54) * 96)));
					// The width difference is scaled by the camera scale. For example, a 0.5 width
					// difference at scale 10 gives 0.5 × (100 / 10 / 2.54) × 96 ≈ 189, which
					// counts as a change; results up to 4 are ignored.
					if (Math.Abs(camDeltaWidth) > 4)
						onlyCamChanged = true;
				}
			}
			else
			{
				if (!PresentationUtils.IsEqual3DCamera(prevCam, camera, sr))
					onlyCamChanged = true;
			}

			if (!onlyCamChanged)
			{
				//Remove cameras to do deep comparison
				serializedMapView.Camera = null;
				// Both cameras are removed so the JSON comparison sees every setting except the
				// camera. The stored camera is restored on both paths that follow.
				newMapView.Camera = null;

				//Deep comparison to check if anything changed
				var newMapViewStr = serializedMapView.ToJson();
				var oldMapViewStr = newMapView?.ToJson();
				// Identical JSON means nothing but a camera within tolerance changed, so no
				// operation is created.
				if (newMapViewStr == oldMapViewStr)
				{
					if (newMapView is not null)
						newMapView.Camera = prevCam;
					serializedMapView.Camera = camera;
					return null;
				}
			}

			if (newMapView is not null)
				newMapView.Camera = prevCam;
			// The live camera is kept only when it really changed; otherwise the previous camera
			// is kept so small drift is not recorded.
			serializedMapView.Camera = onlyCamChanged ? camera : prevCam;
			//From here on regard "after" state to be any changed settings. Settings that have been unchanged remain the same as before.

			//Work with a clone
			var oldPageStr = XmlUtil.SerializeCartoXObject(page);
			// Deserializing the same XML twice gives two independent copies: prevPage is the
			// before state and newPage becomes the after state.
			if (PresentationUtils.DeserializeCIMObject(oldPageStr) is not CIMMapPresentationPage prevPage)
				return null;
			var newPage = PresentationUtils.DeserializeCIMObject(oldPageStr) as CIMMapPresentationPage;

			if (newPage.MapView is null)
				newPage.MapView = new CIMPresentationMapView();
			// A clone is used so later changes to serializedMapView do not reach the page.
			newPage.MapView.MapView = serializedMapView.Clone();

			(Definition as CIMMapPresentationPage).MapView = newPage.MapView;
			var hints = new PresentationPageUpdateHints[] { PresentationPageUpdateHints.MapExtent };

			// The live definition already carries the new map view, assigned just above, when the
			// operation is returned.
			var op = new UpdatePresentationPageOperation(message, PresentationURI, URI, prevPage, newPage, hints) { NotifyFirstDo = false };
			return op;
		}
		#endregion

		#region Data sources

		/// <summary>
		/// Builds a lookup keyed by LayerURI from clones of the stored overrides. Entries with a
		/// null or empty URI are skipped, and for a duplicate URI the last entry wins; no overrides
		/// gives an empty dictionary.
		/// </summary>
		public Dictionary<string, CIMPresentationLayerOverrideSet> GetLayerOverrideLookup()
		{
			var ret = new Dictionary<string, CIMPresentationLayerOverrideSet>();
			var layerOverrides = (Definition as CIMMapPresentationPage)?.MapView?.LayerOverrides;
			if (layerOverrides == null || layerOverrides.Length == 0)
				return ret;
			foreach (var layerDef in layerOverrides)
			{
				if (string.IsNullOrEmpty(layerDef?.LayerURI))
					continue;
				ret[layerDef.LayerURI] = layerDef.Clone();
			}
			return ret;
		}

		/// <summary>
		/// Depth-first walk that calls the action for every layer, containers included, before
		/// their children. A layer's visibility is false whenever its parent's is false; otherwise
		/// it is the override from the lookup or, if there is none, the layer's own IsVisible. For
		/// example, a group overridden to hidden makes all its children hidden whatever their own
		/// overrides say.
		/// </summary>
		protected static void TraverseMapLayers(IEnumerable<Layer> layers, Dictionary<string, LayerVisInfo> layerOverrideLookup, bool parentOverride,
			Action<Layer, bool> action)
		{
			foreach (var layer in layers)
			{
				var curVis = parentOverride;
				if (curVis)
				{
					if (layerOverrideLookup.ContainsKey(layer.URI))
						curVis = layerOverrideLookup[layer.URI].VisibilityOverride;
					else
						curVis = layer.IsVisible;
				}

				action?.Invoke(layer, curVis);

				if (layer is ILayerContainer container)
					TraverseMapLayers(container.Layers, layerOverrideLookup, curVis, action);
			}
		}

		(CIMPresentationLayerOverrideSet[] newOverrideSet, Dictionary<string, LayerVisInfo> layerVisLookup) GetUpdatedLayerOverrides(Map map, CIMPresentationLayerOverrideSet[] newOverrideSet = null)
		{
			// Reconciles overrides with the map. It keeps overrides whose layer still exists,
			// dropping those for missing or renamed layers, and adds an override with the current
			// IsVisible for each map layer that has none. It returns the new array and a
			// URI-to-visibility lookup, or (null, null) when the page has no map view or the map
			// is null.
			var def = Definition as CIMMapPresentationPage;
			if (def?.MapView is null || map is null)
				return (null, null);

			Dictionary<string, Layer> layerLookup = new Dictionary<string, Layer>();
			if (map.Layers.Any())
				layerLookup = map.GetLayersAsFlattenedList().ToDictionary(layer => layer.URI);

			// A supplied override set replaces the stored one as input.
			var layerOverrides = newOverrideSet ?? def.MapView.LayerOverrides;
			var layerOverrideLookup = new Dictionary<string, LayerVisInfo>();
			var visibilityOverrideLookup = new Dictionary<string, bool>();
			var newLayerOverrideList = new List<CIMPresentationLayerOverrideSet>();
			if (layerOverrides != null && layerOverrides.Length > 0)
			{
				foreach (var layerOverride in layerOverrides)
				{
					var layerURI = layerOverride.LayerURI;
					//Omit layerOverrideDefinitions for layers that either don't exist anymore 
					//or whose URI has changed
					if (string.IsNullOrEmpty(layerURI) || !layerLookup.ContainsKey(layerURI))
						continue;

					//Found a layer 

					var layer = layerLookup[layerURI];

					//Preserve Visibility Information
					layerOverrideLookup[layerURI] = new LayerVisInfo
					{
						LayerURI = layerURI,
						LayerID = ((IInternalMapMember)layer).ID,
						VisibilityOverride = layerOverride.Visibility
					};

					//Preserve Definition in the layer override
					var val = layerOverride;

					//Then add it to the list of layer override definitions
					newLayerOverrideList.Add(val);
					// Marks this layer as covered. A repeated URI in the input is added to the
					// list twice, while the lookups keep the last entry.
					visibilityOverrideLookup[layerURI] = val.Visibility;
				}
			}

			// Handle case when the page does not have a LayerOverride corresponding to a layer in the map

			foreach (var (layerURI, layer) in layerLookup)
			{
				// New overrides are appended after the kept ones, in the enumeration order of
				// layerLookup.
				if (visibilityOverrideLookup.ContainsKey(layerURI))
					continue;

				// A new layer is present - it must get added to the page definition

				var lo = new CIMPresentationLayerOverrideSet
				{
					LayerURI = layerURI,
					Visibility = layer.IsVisible
				};

				newLayerOverrideList.Add(lo);
				visibilityOverrideLookup[layerURI] = lo.Visibility;
				//Preserve Visibility Information
				layerOverrideLookup[layerURI] = new LayerVisInfo
				{
					LayerURI = layerURI,
					LayerID = ((IInternalMapMember)layer).ID,
					VisibilityOverride = lo.Visibility
				};
			}

			return (newLayerOverrideList.ToArray(), layerOverrideLookup);
		}

		/// <summary>
		/// Assigns the new array to the live definition first, then persists only if the array
		/// differs. Arrays of equal length whose elements are the same objects count as unchanged.
		/// GetUpdatedLayerOverrides reuses the existing override objects, so when no layer was
		/// added or removed nothing is sent.
		/// </summary>
		void UpdateLayerOverrides(CIMPresentationLayerOverrideSet[] updatedLayerOverrides, OperationManager operationManager, bool createUndoOperation = false)
		{
			var mapPageDef = Definition as CIMMapPresentationPage;
			if ((mapPageDef is null) || (updatedLayerOverrides is null))
				return;

			var presentationURI = PresentationURI;
			var pageURI = URI;
			var pres = ArcGIS.Desktop.Presentations.PresentationsModule.PresentationService;
			var projectId = ArcGIS.Desktop.Core.Project.Current?.GetID() ?? -1;
			// Needs both the presentation service and an open project; without a project the ID
			// falls back to -1.
			if (pres is null || projectId < 0)
				return;

			var oldLayerOverrides = mapPageDef.MapView.LayerOverrides;
			// The live definition takes the new overrides before the equality check and the queued
			// work, so it keeps them even when persistence is skipped or fails.
			mapPageDef.MapView.LayerOverrides = updatedLayerOverrides;

			//Arrays are not compared by value, check for equality of each array element
			if (oldLayerOverrides is not null && oldLayerOverrides.Length == updatedLayerOverrides.Length)
			{
				var isEqual = true;
				for (var i = 0; i < oldLayerOverrides.Length; i++)
				{
					if (!ReferenceEquals(oldLayerOverrides[i], updatedLayerOverrides[i]))
					{
						isEqual = false;
						break;
					}
				}
				if (isEqual)
					return;
			}

			// Runs on the queued task without awaiting. Exceptions inside are caught and
			// discarded, so a failure leaves only the in-memory definition updated.
			Util.NonAwaitCall(() => QueuedTask.Run(() =>
			{
				if (Project.Current is null)
					return;
				try
				{
					if (!createUndoOperation)
					{
						var pageDefStr = XmlUtil.SerializeCartoXObject(mapPageDef);
						if (string.IsNullOrEmpty(pageDefStr))
							return;

						var updateType = 10;
						pres.UpdatePresentationPages(projectId, presentationURI, [pageURI], [pageDefStr], [updateType], true);
					}
					else
					{
						// Both clones come from the already updated definition; restoring the old
						// array on oldPage gives the before state, and ToArray gives newPage an
						// array of its own.
						var oldPage = (CIMMapPresentationPage)mapPageDef.Clone();
						var newPage = (CIMMapPresentationPage)mapPageDef.Clone();
						oldPage.MapView.LayerOverrides = oldLayerOverrides;
						newPage.MapView.LayerOverrides = updatedLayerOverrides.ToArray();

						var op = new UpdatePresentationPageOperation(PresentationRes.UpdateMapLayerVis, presentationURI, pageURI, oldPage, newPage, [PresentationPageUpdateHints.MapLayerVisibility]);
						// operationManager is non-null here because SetLayerOverridesToView
						// returns earlier when it is null.
						operationManager.Do(op);
					}
				}
				catch (Exception)
				{
				}
			}), nameof(UpdateLayerOverrides));
		}

		/// <summary>
		/// Reconciles overrides with the view's map and walks the layer tree to set
		/// HasVisibleDataLayers. The page definition is written only when an operation manager is
		/// given and updatePageDefinition is true. It does nothing if the page has no map view, the
		/// map is null or the page is disposed.
		/// </summary>
		public void SetLayerOverridesToView(MapViewInternal mapView, CIMPresentationLayerOverrideSet[] newOverrideSet = null, OperationManager operationManager = null, bool updatePageDefinition = false, bool createUndoOperation = false)
		{
			var map = mapView?.Map;
			if (((Definition as CIMMapPresentationPage)?.MapView == null) || (map == null) || IsDisposed)
				return;

			CIMPresentationLayerOverrideSet[] updatedLayerOverrides = null;
			Dictionary<string, LayerVisInfo> layerVisOverrideLookup = null;

			(updatedLayerOverrides, layerVisOverrideLookup) = GetUpdatedLayerOverrides(map, newOverrideSet);
			if (updatedLayerOverrides == null || layerVisOverrideLookup == null)
				return;
			var layerIDs = new List<int>();
			var layerVisOverrides = new List<bool>();
			var hasVisibleDataLayers = false;
			TraverseMapLayers(map.Layers, layerVisOverrideLookup, true, (layer, vis) =>
			{
				layerIDs.Add(((IInternalMapMember)layer).ID);
				layerVisOverrides.Add(vis);
				// One effectively visible layer that IsDataLayer accepts is enough to set the
				// flag.
				if (vis && PresentationUtils.IsDataLayer(layer))
					hasVisibleDataLayers = true;
			});
			HasVisibleDataLayers = hasVisibleDataLayers;

			if (operationManager is null || !updatePageDefinition)
				return;

			UpdateLayerOverrides(updatedLayerOverrides, operationManager, createUndoOperation);
		}
		#endregion

		/// <summary>
		/// Pairs a layer's URI and internal ID with its override visibility, which defaults to
		/// visible.
		/// </summary>
		protected class LayerVisInfo
		{
			public string LayerURI { get; set; }
			public int LayerID { get; set; }
			public bool VisibilityOverride { get; set; } = true;
		}
	}

	internal class MediaPresentationPage : PresentationPage
	{
		#region Properties

		/// <summary>
		/// Both dirty flags start true, so a new page is treated as needing its media source and
		/// frame loaded.
		/// </summary>
		public virtual bool IsMediaSourceDirty
		{
			get { return _isMediaSourceDirty; }
			set { _isMediaSourceDirty = value; }
		}

		public virtual bool IsMediaFrameDirty 
		{ 
			get { return _isMediaFrameDirty; }
			set { _isMediaFrameDirty = value; }
		}

		protected bool _isMediaSourceDirty = true;
		protected bool _isMediaFrameDirty = true;
		#endregion

		#region Constructors
		public MediaPresentationPage(string presentationURI, string uri, ArcGIS.Core.CIM.CIMPresentationPage definition)
			: base(presentationURI, uri, definition)
		{
		}
		#endregion
	}

	internal class ImagePresentationPage : MediaPresentationPage
	{
		#region Constructors
		public ImagePresentationPage(string presentationURI, string uri, ArcGIS.Core.CIM.CIMPresentationPage definition)
			: base(presentationURI, uri, definition)
		{
		}
		#endregion

		#region Definition updating

		/// <summary>
		/// Stops with false when the base rejects the update. Otherwise it compares the ImageURI of
		/// the current Definition with the incoming one, counting null versus non-null as a change,
		/// and marks the source dirty on any difference.
		/// </summary>
		public override bool OnDefinitionUpdated(CIMPresentationPage definition, PresentationPageUpdateHints[] hints)
		{
			if (!base.OnDefinitionUpdated(definition, hints))
				return false;

			var oldURI = (Definition as CIMImagePresentationPage)?.ImageURI;
			var newURI = (definition as CIMImagePresentationPage)?.ImageURI;
			if (oldURI != newURI)
				IsMediaSourceDirty = true;

			return true;
		}
		#endregion
	}

	internal class VideoPresentationPage : MediaPresentationPage
	{
		#region Properties

		public string VideoURI
		{
			get
			{
				return (Definition as CIMVideoPresentationPage)?.VideoSource?.URI;
			}
		}

		/// <summary>
		/// Repair is offered exactly when the source is broken, and setting IsBrokenDataSource
		/// raises a change notice for CanRepairDataSource.
		/// </summary>
		public override bool CanRepairDataSource => IsBrokenDataSource;

		public override bool IsBrokenDataSource
		{
			get
			{
				return base.IsBrokenDataSource;
			}
			set
			{
				base.IsBrokenDataSource = value;
				NotifyPropertyChanged(nameof(CanRepairDataSource));
			}
		}
		#endregion

		#region Constructors
		public VideoPresentationPage(string presentationURI, string uri, CIMPresentationPage definition) : base(presentationURI, uri, definition)
		{
		}
		#endregion

		#region Definition updating

		public override bool OnDefinitionUpdated(CIMPresentationPage definition, PresentationPageUpdateHints[] hints)
		{
			if (!base.OnDefinitionUpdated(definition, hints))
				return false;

			var oldPage = (Definition as CIMVideoPresentationPage);
			var newPage = (definition as CIMVideoPresentationPage);

			var oldURI = oldPage?.VideoSource?.URI;
			var newURI = newPage?.VideoSource?.URI;
			if (oldURI != newURI)
				IsMediaSourceDirty = true;

			// A change to either the start or the end time marks the frame dirty, separately from
			// the source flag.
			if (oldPage?.StartTime != newPage?.StartTime ||
				oldPage?.EndTime != newPage?.EndTime)
			{
				IsMediaFrameDirty = true;
			}

			// Broken only when a non-empty URI names a path that File.Exists does not find; an
			// empty or null URI is never broken.
			IsBrokenDataSource = !string.IsNullOrEmpty(newURI) && !File.Exists(newURI);

			return true;
		}
		#endregion
	}

	/// <summary>
	/// Carries a page together with X and Y bounds and an image size in whole pixels.
	/// </summary>
	internal class PresentationPageExportParams
	{
		public PresentationPage Page { get; set; }
		public double XMin { get; set; }
		public double XMax { get; set; }
		public double YMin { get; set; }
		public double YMax { get; set; }
		public int ImageWidth { get; set; }
		public int ImageHeight { get; set; }
	}
}
