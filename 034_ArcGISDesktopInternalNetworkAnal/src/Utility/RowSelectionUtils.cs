/*
 * Changes a map's selection through a selection set builder, queried for that map and an optional
 * selection identifier. Each method adds, replaces or clears object IDs per layer on the builder,
 * then applies them all with one Set call. Two overloads add IDs: one takes one layer with an ID
 * array, the other takes layer and ID pairs. The third rewrites the selection across a network
 * analyst layer's candidate sub-layers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	internal static class RowSelectionUtils
	{
		#region Add to Selection

		/// <summary>
		/// Does nothing when the map, member or ID array is null. Negative IDs are skipped, so an
		/// empty or all-negative array still calls Set with nothing added.
		/// </summary>
		internal static async Task AddToSelection(ArcGIS.Desktop.Mapping.Map map,
												  MapMember mapMember,
												  long[] oids,
												  string selectionIdentifier = null)
		{
			if (map == null || mapMember == null || oids == null)
				return;

			var setBuilder = await SelectionSetBuilder.QuerySelectionBuilder(map, selectionIdentifier);

			foreach (long oid in oids)
			{
				if (oid >= 0)
					setBuilder.Add(mapMember, oid);
			}

			await setBuilder.Set();
		}

		/// <summary>
		/// Skips pairs with a null member or an ID of exactly -1; other negative IDs still reach
		/// the builder.
		/// </summary>
		internal static async Task AddToSelection(ArcGIS.Desktop.Mapping.Map map,
												  IEnumerable<(MapMember mapMember, long oid)> selItems,
												  string selectionIdentifier = null)
		{
			if (map == null || selItems == null)
				return;

			var setBuilder = await SelectionSetBuilder.QuerySelectionBuilder(map, selectionIdentifier);

			foreach ((MapMember mapMember, long oid) in selItems.Safe())
			{
				if (mapMember != null && oid != -1)
					setBuilder.Add(mapMember, oid);
			}

			await setBuilder.Set();
		}
		#endregion

        /// <summary>
        /// For each candidate sub-layer that is selectable and has the filter shape type, the
        /// active class's selection becomes just addOID and the other candidates are cleared unless
        /// clearOtherCandidates is false. A
        /// negative addOID clears the active class too.
        /// </summary>
        internal static async Task UpdateAnalysisSelection(ArcGIS.Desktop.Mapping.Map map, 
                                                   long addOID, 
                                                   NetworkAnalystLayer naLayer, 
                                                   NAClassType naClassTypeActive,
                                                   NAClassType[] candidateLocInputNAClassTypes,
                                                   string selectionIdentifier = null,
                                                   bool clearOtherCandidates = true,
												   mitaDorType filterShapeType = mitaDorType.mitaDorPoint)
		{
			// Must run on the thread Interop checks; a null map or a layer that gives a null
			// internal view returns before any builder is queried.
			Interop.ThrowOnWrongThread();

			IInternalNetworkAnalystLayer naLyr = naLayer;
			if (map == null || naLyr == null)
				return;

			var setBuilder = await SelectionSetBuilder.QuerySelectionBuilder(map, selectionIdentifier);

			// Only sub-layers that resolve to selectable feature layers of the filter shape type
			// are touched. Example: with addOID 7, the active class's layer is replaced by just ID
			// 7 rather than added to. With addOID -1 that layer is cleared instead.
			foreach (var candidateLocInputNAClassType in candidateLocInputNAClassTypes)
      		{
				var fLayer = naLyr.FindSubDataLayer(candidateLocInputNAClassType) as FeatureLayer;

				if (fLayer != null && fLayer.IsSelectable && fLayer.ShapeType == filterShapeType)
				{
					if (candidateLocInputNAClassType == naClassTypeActive && addOID >= 0)
						setBuilder.Update(fLayer, new[] { addOID });
					else if (candidateLocInputNAClassType == naClassTypeActive || clearOtherCandidates)
						setBuilder.RemoveAll(fLayer);
				}
			}

			await setBuilder.Set();
		}
	}
}
