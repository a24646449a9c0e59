using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed partial class TurnCategoryItemViewModel
	{
		public double DelaySeconds => CategoryModel.Seconds;

		/// <summary>
		/// The row as a turn relative to the side of the road driven on: a right turn is a side turn
		/// toward that side where traffic drives on the right, away from it where it drives on the left.
		/// </summary>
		internal RelativeTurnCategory CreateRelativeTurnCategory(bool driveSideOnRight)
		{
			RelativeTurnType relativeTurnType = TurnType switch
			{
				TurnType.Right => driveSideOnRight ? RelativeTurnType.SideTurnInDirectionOfDriveSideOfRoad : RelativeTurnType.SideTurnInOppositeDirectionOfDriveSideOfRoad,
				TurnType.Left => driveSideOnRight ? RelativeTurnType.SideTurnInOppositeDirectionOfDriveSideOfRoad : RelativeTurnType.SideTurnInDirectionOfDriveSideOfRoad,
				TurnType.Reverse => RelativeTurnType.Reverse,
				_ => RelativeTurnType.StraightAhead
			};
			return new RelativeTurnCategory(relativeTurnType, FromRoadClass, ToRoadClass, AcrossRoadClass, DelaySeconds);
		}

		/// <summary>
		/// One key for every combination of the from, to and across road class flags of the row's
		/// turn type; none where the from or to class is None.
		/// </summary>
		internal IEnumerable<uint> ExplodeToComponentKeys()
		{
			if (FromRoadClass == RoadClass.None || ToRoadClass == RoadClass.None)
				return Enumerable.Empty<uint>();

			return from fromFlag in EnumUtility.GetComponentFlags(FromRoadClass)
				   from toFlag in EnumUtility.GetComponentFlags(ToRoadClass)
				   from acrossFlag in EnumUtility.GetComponentFlags(AcrossRoadClass)
				   select TurnCategoryPenaltyUtility.QueryAbsoluteComponentsKey(TurnType, fromFlag, toFlag, acrossFlag);
		}
	}
}
