/*
 * Gives the two concrete turn slice shapes a bool view of the inherited TurnType: side slices
 * switch between Right and Left, and longitudinal slices between StraightAhead and Reverse.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class SideTurnSliceShape : TurnSliceShapeBase
    {
        public SideTurnSliceShape()
        {
            IsRightTurn = true;
        }

        /// <summary>
        /// Reads false for any type other than Right, and writing false stores Left.
        /// </summary>
        public bool IsRightTurn
        {
            get { return TurnType == TurnType.Right; }
            set { TurnType = value ? TurnType.Right : TurnType.Left; }
        }
    }

    public sealed class LongitudinalTurnSliceShape : TurnSliceShapeBase
    {
        public LongitudinalTurnSliceShape()
        {
            IsStraightAheadTurn = true;
        }

        public bool IsStraightAheadTurn
        {
            get { return TurnType == TurnType.StraightAhead; }
            set { TurnType = value ? TurnType.StraightAhead : TurnType.Reverse; }
        }
    }
}
