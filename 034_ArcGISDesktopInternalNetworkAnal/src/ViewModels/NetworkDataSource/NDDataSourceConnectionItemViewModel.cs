using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;

public sealed class NDDataSourceConnectionItemViewModel : PropertyChangedBase
{
	internal NDDataSourceConnectionItemViewModel(NDDataSourceConnectionModel dscm, bool isLowPriority = false)
	{
		Model = dscm;
		PrimaryItemInfoText = Model.QueryPrimaryDescription();
		SecondaryItemInfoText = Model.QuerySecondaryDescription();
		TertiaryItemInfoText = Model.QueryTertiaryDescription();
		// This must come after Model is assigned, because it reads UsesService and CategoryType
		// from the model. SortLevel is computed once and does not follow later Model changes.
		InitializeSortLevel(isLowPriority);
	}
	internal NDDataSourceConnectionModel Model
	{
		get;
		set;
	}

	public int SortLevel { get; set; }

	public string PrimaryItemInfoText { get; set; }

	public string SecondaryItemInfoText { get; set; }

	public string TertiaryItemInfoText { get; set; }

	public bool AnyAnalysisTypeConsumesCredits => Model.AnyAnalysisTypeConsumesCredits;

	public ulong SubsetOfCreditConsumingAnalysisTypesEncodedValue => Model.SubsetOfCreditConsumingAnalysisTypesEncodedValue;

	/// <summary>
	/// The arguments are passed positionally. The 80 is a number the method receives, and this line
	/// does not show what it limits.
	/// </summary>
	public string ConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths => Model.QueryConsolidatedAssociatedNetworkDatasetLayersQualifiedNamePaths(false, 80, true, true);

	public string ConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths => Model.QueryConsolidatedAssociatedNetworkAnalystLayersQualifiedNamePaths(false, 80, true, true);

	public bool UsesService => Model.UsesService;

	/// <summary>
	/// The source's path or portal URL as a network data source parameter takes it; empty when the
	/// source cannot be one (the default data source dialog accepts a browsed item only then).
	/// </summary>
	public string Url => Model.NetworkDataSourcePath;

	public ImageSource? Image => NAEnumConverter.NDDataSourceTypeToImage(Model.CategoryType, false, 32);

	private void InitializeSortLevel(bool isLowPriority=false)
	{
		var levelWithAGOL = 0;
		if (this.UsesService)
		{
			// Service entries get 0 for ArcGIS Online and 1 otherwise. Both stay below every
			// non-service level, so service entries sort first.
			levelWithAGOL = this.Model.UsesAGOL ? 0 : 1;
		}
		else
		{
			int levelInPrivatePortal;
			switch (Model.CategoryType)
			{
				case NDDataSourceType.Geodatabase:
					levelInPrivatePortal = 0;
					break;
				case NDDataSourceType.Enterprise:
					levelInPrivatePortal = 1;
					break;
				// An unlisted category type falls through to the automatic level 2 and is never
				// rejected.
				default:
					levelInPrivatePortal = 2;
					break;
			}
			// downgrade that level based on priority:
			if (isLowPriority)
			{
				levelInPrivatePortal += 3;
			}
			// Non-service entries start at 2, so the range is 2..7. Example: a low-priority
			// Enterprise source gets 2 + (1 + 3) = 6, which places it after every normal-priority
			// non-service entry.
			levelWithAGOL = 2 + levelInPrivatePortal;
		}
		this.SortLevel = levelWithAGOL;
	}
}
