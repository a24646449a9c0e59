/*
 * Describes one run-data-check rule and cannot be changed after construction. It keeps the rule's
 * parameter dictionary, the layer and map it targets, selection flags for the primary and
 * secondary layers, an optional extent and any nested composite rules. The full constructor copies
 * most incoming collections and reads the rule type from the "ReviewerRuleType" parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal sealed partial class RunDataCheckRule
	{
		/// <summary>
		/// Only the rule type is set here; every other property keeps its default of null or false.
		/// </summary>
		public RunDataCheckRule(ReviewerRuleType ruleType)
		{
			RuleType = ruleType;
		}

		public RunDataCheckRule(IReadOnlyDictionary<string, string> checkParameters, string layerURI, bool isUseSelection, string mapURI,
			string name, IEnumerable<string> secondaryLayers, IEnumerable<bool> isUseSelectionSecondaryMapLayers,
			Envelope extent = null, IReadOnlyList<RunDataCheckRule> compositeRules = null)

		{
			// Copying into a new dictionary keeps later changes to the caller's collection from
			// reaching this rule; a null argument becomes an empty dictionary.
			CheckParameters = new ReadOnlyDictionary<string, string>(
				new Dictionary<string, string>(
					checkParameters?.AsEnumerable() ?? Array.Empty<KeyValuePair<string, string>>()));

			// A missing or non-integer value yields ReviewerRuleType.Invalid. Any integer is cast
			// directly, so "3" becomes the enum value 3.
			RuleType = int.TryParse(CheckParameters?.GetValueOrDefault("ReviewerRuleType"), out var intValue)
				? (ReviewerRuleType)intValue
				: ReviewerRuleType.Invalid;

			LayerURI = layerURI;
			IsUseSelection = isUseSelection;
			MapURI = mapURI;
			Name = name;
			// Null inputs become empty lists, and the copies detach the rule from the caller's
			// sequences.
			IsUseSelectionSecondaryMapLayers = new List<bool>(isUseSelectionSecondaryMapLayers ?? Array.Empty<bool>());
			SecondaryLayers = new List<string>(secondaryLayers ?? Array.Empty<string>());
			Extent = extent;
			// Unlike the other collections, this list is stored without copying.
			CompositeRules = compositeRules ?? Array.Empty<RunDataCheckRule>();
		}

		public IReadOnlyDictionary<string, string> CheckParameters { get; }

		public string LayerURI { get; }

		public bool IsUseSelection { get; }
		public string MapURI { get; }
		public ReviewerRuleType RuleType { get; }
		public string Name { get; }
		public IEnumerable<bool> IsUseSelectionSecondaryMapLayers { get; }
		public IEnumerable<string> SecondaryLayers { get; }
		public Envelope Extent { get; }

		public IReadOnlyList<RunDataCheckRule> CompositeRules { get; }
	}
}
