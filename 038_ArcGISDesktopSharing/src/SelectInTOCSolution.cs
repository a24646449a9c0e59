/*
 * Selects in the table of contents the layer, map, standalone table or standalone video that an
 * analyzer result points to. The constructor picks the display name from the result's object type.
 * RunSolution opens the result map, clears the TOC selection and then selects the matching item. A
 * layer is found by the path in typeIDs[0], and a table or video by the name in typeIDs[2], but
 * only when types[2] confirms that kind. RunSolution returns false on every path, even after a
 * successful selection.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Sharing.Models;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Switches to the CURRENT view and selects the layer the error is pointing to.
	/// </summary>
	class SelectInTOCSolution : SolutionBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resultItem">The analyzer result item associated with the solution</param>
		public SelectInTOCSolution(AnalyzeResultItems resultItem) : base(resultItem)
		{
			// For any other object type, SolutionName is left unset.
			if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLayer)
				SolutionName = Resources.SelectLayerInTOC;
			else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeMap)
				SolutionName = Resources.SelectMapInTOC;
			else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneTable)
				SolutionName = Resources.SelectStandaloneTableInTOC;
			else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneVideo)
				SolutionName = Resources.SelectStandaloneVideoInTOC;
		}

		/// <summary>
		/// Asynchronously runs the solution.
		/// </summary>
		public override async Task<bool> RunSolution()
		{
			bool openResultMapSuccessfully = await OpenResultMap();
			if (!openResultMapSuccessfully)
			{
				return false;
			}

			MapTOC toc = SharingModule.MappingInternal.ActiveTOC;
			// The selection is cleared before any type check, so an early false return still
			// leaves nothing selected.
			toc.ClearSelection();

			if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLayer)
			{
				if (ResultItem.objectInfo.typeIDs.Count() == 0)
				{
					return false;
				}

				string name = ResultItem.objectInfo.typeIDs[0];

				if (name.Length <= 0)
					return false;

				// Select layer in TOC
				var layer = SharingModule.MappingInternal.GetLayer(name);
				// The layer's parent groups are expanded before it is selected, so
				// BringSelectedTOCItemIntoView can scroll to an open entry.
				await toc.ExpandAncestors(layer);
				toc.SelectLayers(new Layer[] { layer });
				SharingUtilities.BringSelectedTOCItemIntoView();
			}
			else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeMap)
			{
				// Select map in TOC
				toc.SelectMap();
			}
			else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneTable)
			{
				// At least three typeIDs are needed because index 2 holds the table name; with two
				// or fewer, the method returns false.
				if (ResultItem.objectInfo.typeIDs.Count() <= 2)
				{
					return false;
				}

				// If types[2] is some other kind, nothing is selected.
				if (ResultItem.objectInfo.types[2] == (int)AnalyzeItemObjectType.aoStandaloneTable)
				{
					string name = ResultItem.objectInfo.typeIDs[2];
					toc.SelectStandaloneTables(new[] { SharingModule.MappingInternal.GetStandaloneTable(name) });
					SharingUtilities.BringSelectedTOCItemIntoView();
				}
			}
			else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneVideo)
			{
				if (ResultItem.objectInfo.typeIDs.Count() <= 2)
				{
					return false;
				}

				if (ResultItem.objectInfo.types[2] == (int)AnalyzeItemObjectType.aoStandaloneVideo)
				{
					string name = ResultItem.objectInfo.typeIDs[2];
					toc.SelectStandaloneVideos(new[] { SharingModule.MappingInternal.GetStandaloneVideo(name) });
					SharingUtilities.BringSelectedTOCItemIntoView();
				}
			}

			return false;
		}
	}
}
