/*
 * Supplies the defaults for a product grid street index element that the user places on a layout
 * by sketching a rectangle. The getter scans every map frame in the active layout and looks for
 * connected polygon feature layers named ComplexOutline_A. Each frame's result is scored, and the
 * best one is returned. Field checks run on the queued task, and the caller blocks on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class NewProductGridStreetIndexTool : NewProductionToolBase
	{
		public NewProductGridStreetIndexTool() : base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.ProductGridStreetIndex,
			"/ArcGIS.Desktop.Resources;component/Images/crosshair.cur",
			new [] { LicenseCode.TopographicMapping, LicenseCode.Defense})
		{
		}

		internal override MapSurroundInfo MapSurroundInfo
		{
			get
			{
				// Matched ignoring case, with or without a trailing space in the layer name.
				List<string> expectedNames = new List<string>() { "ComplexOutline_A ", "ComplexOutline_A" };
				List<string> expectedFieldNames = new List<string>() { "NAM", "CAT", "MGRSValue" };
				// Names and types are tested separately, so a field matches if its name is in the
				// name list and its type is either of the two listed types.
				List<FieldType> expectedFieldTypes = new List<FieldType>() { FieldType.String, FieldType.SmallInteger };

				Func<MapMember, string> iterateOverFields = (MapMember layer) =>
				{
					// check if layer is a feature layer
					BasicFeatureLayer featureLayer = layer as BasicFeatureLayer;
					if (featureLayer != null)
					{
						// Blocks with Result until the queued work finishes. It returns the first
						// matching field name, an empty string when no field matches, or null when
						// no field descriptions come back.
						return QueuedTask.Run(() =>
						{
							var layerFields = featureLayer.GetFieldDescriptions();
							if (layerFields == null)
								return null;
							var tempName = "";
							foreach (FieldDescription fieldDescription in layerFields)
							{
								if (expectedFieldTypes.Contains(fieldDescription.Type) &&
									expectedFieldNames.Contains(fieldDescription.Name, StringComparer.OrdinalIgnoreCase))
								{
									tempName = fieldDescription.Name;
									break;
								}
							}

							return tempName;
						}).Result;
					}

					return null;
				};

				// track the highest scoring mapInfo found so far
				Func<ProductGridStreetIndexInfo, double> scoreMapInfo = (ProductGridStreetIndexInfo scoreInfo) =>
				{
					// Weights sum to 0.9. For example, a frame with a name and a layer URI scores
					// 0.4 + 0.3 = 0.7.
					return 0.4 * ((!string.IsNullOrEmpty(scoreInfo.MapFrameName)) ? 1 : 0) + 0.3 * ((!string.IsNullOrEmpty(scoreInfo.MapMemberUri)) ? 1 : 0)
						   + 0.1 * ((!string.IsNullOrEmpty(scoreInfo.MGRSValueField)) ? 1 : 0) + 0.1 * ((!string.IsNullOrEmpty(scoreInfo.NameField)) ? 1 : 0);
				};
				// This all-null starting value scores 0, so the first frame that scores above zero
				// replaces it. The strict less-than keeps the earlier frame on a tie.
				var highestScoringMapInfo = new ProductGridStreetIndexInfo(null, null, null, null);

				var layoutView = LayoutsModule.ActiveLayoutView;
				Layout activeLayout = layoutView?.Layout;
				if (activeLayout != null)
				{
					foreach (var mf in activeLayout.Elements.Where(elem => elem is MapFrame).OfType<MapFrame>())
					{
						// track available information for each map frame
						var trialMapInfo = new ProductGridStreetIndexInfo(mf?.Name, null, null, null);
						if (mf?.Map?.Layers != null)
							foreach (var layer in mf.Map.Layers)
							{
								// only consider feature layers that can be found locally
								if (layer is FeatureLayer && layer.ConnectionStatus == ConnectionStatus.Connected &&
									!string.IsNullOrEmpty(layer.URI) && !layer.URI.Equals("X") &&
									(layer as FeatureLayer).ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon &&
									expectedNames.Contains(layer.Name, StringComparer.OrdinalIgnoreCase))
								{
									// first check if there are valid values from the fields
									if (!string.IsNullOrEmpty(iterateOverFields(layer)))
									{
										// A layer with a matching field ends this frame's layer
										// scan at once.
										trialMapInfo.MapMemberUri = layer.URI;
										break;
									}

									// if not, just take it as a fallback source
									if (string.IsNullOrEmpty(trialMapInfo.MapMemberUri))
									{
										// The first qualifying layer without matching fields is
										// kept as a fallback, and scanning continues in case a
										// later layer has a matching field.
										trialMapInfo.MapMemberUri = layer.URI;
									}
								}
							}

						// then select if it's higher scoring than what we already have
						if (scoreMapInfo(highestScoringMapInfo) < scoreMapInfo(trialMapInfo))
						{
							highestScoringMapInfo = trialMapInfo;
						}
					}
				}

				return highestScoringMapInfo;
			}
		}

		~NewProductGridStreetIndexTool() { }
	}
}
