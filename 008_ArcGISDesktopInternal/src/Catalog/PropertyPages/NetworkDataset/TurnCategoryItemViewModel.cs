using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// One row of the turn category penalty table: a turn delay category of the network, read as
	/// a turn type and the road classes turned from, onto and across.
	/// </summary>
	public sealed partial class TurnCategoryItemViewModel : ViewModelBase
	{
		public TurnCategoryItemViewModel(NetworkGlobalTurnDelayCategory categoryModel)
		{
			CategoryModel = categoryModel;
			CategoryModel.PropertyChanged += (s, e) => NotifyPropertyChanged(e.PropertyName);
		}

		public NetworkGlobalTurnDelayCategory CategoryModel { get; }

		public TurnType TurnType => TurnCategoryPenaltyUtility.QueryTurnType(CategoryModel.AngleCategory);

		public RoadClass FromRoadClass => RoadClassificationConfiguration.QueryRoadClassFromRoadCategory(CategoryModel.FromRoadCategory);

		public RoadClass ToRoadClass => RoadClassificationConfiguration.QueryRoadClassFromRoadCategory(CategoryModel.ToRoadCategory);

		public RoadClass AcrossRoadClass => RoadClassificationConfiguration.QueryRoadClassFromRoadCategory(CategoryModel.CrossRoadCategory);
	}
}
