/*
 * Supports KML content in the contents tree: picks the view model type for a KML feature, fills a
 * container node's children and attaches legend patches to placemarks, and classifies feature
 * types by radio-folder behavior, geographic placement and default display name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KML;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	public static class KMLUtils
	{
		/// <summary>
		/// Network links are tested before containers, so a feature that is both gets the network
		/// link view model; any other feature gets the plain feature view model.
		/// </summary>
		internal static TOCKMLFeatureViewModel CreateViewModel(
			IKMLFeature feature,
			TOCControlViewModel control,
			ITreeViewRootNode root = null,
			TreeViewItemViewModel parent = null)
		{
			if (feature is IKMLNetworkLink)
			{
				return new TOCKMLNetworkLinkViewModel((feature as IKMLNetworkLink), control, root, parent);
			}
			if (feature is IKMLContainer)
			{
				return new TOCKMLContainerViewModel((feature as IKMLContainer), control, root, parent); ;
			}
			return new TOCKMLFeatureViewModel(feature, control, root, parent); ;
		}

		/// <summary>
		/// Reading is bracketed by StartReading and FinishReading. Legend patches are used in
		/// order, one per placemark, with patchIndex advancing only on placemarks: for children
		/// [Folder, Placemark, Placemark], patches 0 and 1 go to the second and third children.
		/// </summary>
		internal static void LoadChildrenForContainer(KMLLayer kmlLayer, IKMLContainer kmlContainer, TOCItemViewModel parent, IList<TreeViewItemViewModel> children)
		{
			kmlContainer.StartReading();
			var legendPatches = MappingModule.Current.MapAuthoringService.QueryPlacemarkLegendPatches(ArcGIS.Desktop.Core.Project.Current.GetID(), kmlLayer.URI, kmlContainer);
			int patchIndex = 0;
			// Caches bitmaps by buffer pointer, so placemarks that share a patch buffer share a
			// single ImageSource.
			var bitmapImageSourceHashMap = new Dictionary<IntPtr, ImageSource>();
			// bug 3139167: if there are no patches, check that the kmlContainer is still fresh.
			// else skip reading the KMLContainer children.
			if (legendPatches == null && (kmlContainer as IKMLFeature).GetIsStale())
			{
				kmlContainer.FinishReading();
				return;
			}
			var count = kmlContainer.GetCount();
			for (int i = 0; i < count; i++)
			{
				if (kmlContainer == null)
					return;

				var feature = kmlContainer.GetFeature(i);
				var viewModel = CreateViewModel(feature, parent.TOCControlViewModel, parent.Root, parent) as TOCKMLFeatureViewModel;
				children.Add(viewModel);
				if (feature is IKMLPlacemark)
				{
					var bufferPtr = legendPatches[patchIndex].GetBuffer();
					ImageSource imageSource = null;
					bitmapImageSourceHashMap.TryGetValue(bufferPtr, out imageSource);
					if (imageSource == null)
					{
						// Important: DO NOT create a weak reference here.  The IImageBufferInterop object that 
						// is returned by QueryPlacemarkLegendPatches is disposed of when the Action 
						// goes out of scope.  Making a weak reference in this holder class 
						// would cause the image to be removed later and it won't 
						// display.
						imageSource = BitmapUtil.CreateBitmapFromBuffer(bufferPtr, legendPatches[patchIndex].GetSize());
						bitmapImageSourceHashMap[bufferPtr] = imageSource;
					}
					viewModel.Patch = imageSource;
					patchIndex++;
				}
			}
			kmlContainer.FinishReading();
		}

		/// <summary>
		/// True when either a KML container or a KML layer view model has the RadioFolder list
		/// type; every other view model gives false.
		/// </summary>
		internal static bool HasRadioButtonSemantics(TOCItemViewModel layerOrFeatureVM)
		{
			TOCKMLContainerViewModel featureViewModel = layerOrFeatureVM as TOCKMLContainerViewModel;
			TOCKMLLayerViewModel layerViewModel = layerOrFeatureVM as TOCKMLLayerViewModel;
			if (featureViewModel != null && featureViewModel.ListItemType == KMLListItemType.RadioFolder)
			{
				return true;
			}
			if (layerViewModel != null && layerViewModel.ListItemType == KMLListItemType.RadioFolder)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Photo overlays, screen overlays, tours and unknown features give false; every other
		/// feature type gives true.
		/// </summary>
		internal static bool IsGeographic(KMLFeatureType featureType)
		{
			switch (featureType)
			{
				case KMLFeatureType.PhotoOverlay:
				case KMLFeatureType.ScreenOverlay:
				case KMLFeatureType.Tour:
				case KMLFeatureType.Unknown:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Unknown and any unlisted feature type give an empty string.
		/// </summary>
		internal static string GetDefaultName(KMLFeatureType featureType)
		{
			switch (featureType)
			{
				case KMLFeatureType.Document:
					return TOCRes.KMLDefault_Document;
				case KMLFeatureType.Folder:
					return TOCRes.KMLDefault_Folder;
				case KMLFeatureType.NetworkLink:
					return TOCRes.KMLDefault_NetworkLink;
				case KMLFeatureType.Placemark:
					return TOCRes.KMLDefault_Placemark;
				case KMLFeatureType.PhotoOverlay:
					return TOCRes.KMLDefault_PhotoOverlay;
				case KMLFeatureType.GroundOverlay:
					return TOCRes.KMLDefault_GroundOverlay;
				case KMLFeatureType.ScreenOverlay:
					return TOCRes.KMLDefault_ScreenOverlay;
				case KMLFeatureType.Tour:
					return TOCRes.KMLDefault_Tour;
				case KMLFeatureType.Unknown:
				default:
					return string.Empty;
			}
		}
	}
}
