/*
 * Holds static tables that pair scale bar setting values with display strings from Resources, each
 * wrapped in an EnumList for lookups by position, value or label. Every EnumList here is built
 * from the array declared just above it, with that enum's XXInvalidXX member as the value for
 * failed lookups. The tables for dual scale bars, and those for marks rather than labels, use
 * different subsets or orders of the same enum values, so a position taken from one list does not
 * identify the same value in another.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
    /// <summary>
    /// Has no instance members; all tables are internal static fields shared by the assembly.
    /// </summary>
    internal class ScaleBarEnumItems
    {
        /// <summary>
        /// Array order is the position order EnumList exposes: AboveCenter is index 0 and
        /// OnBarAfterFirstDivision is index 14 of these 15 items.
        /// </summary>
        internal static EnumListItem<ScaleBarLabelPosition>[] _labelPositionItems = new EnumListItem<ScaleBarLabelPosition>[] {
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AboveCenter, Resources.AboveCenter),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BeforeLabels, Resources.BeforeLabels),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AfterLabels, Resources.AfterLabels),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BeforeBar, Resources.BeforeBar),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AfterBar, Resources.AfterBar),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BelowCenter, Resources.BelowCenter),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AboveLeft, Resources.AboveLeft),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AboveRight, Resources.AboveRight),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AboveBothEnds, Resources.AboveBothEnds),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BeforeAndAfterLabels, Resources.BeforeAndAfterLabels),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BeforeAndAfterBar, Resources.BeforeAndAfterBar),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BelowLeft, Resources.BelowLeft),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BelowRight, Resources.BelowRight),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BelowBothEnds, Resources.BelowBothEnds),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.OnBarAfterFirstDivision, Resources.OnBarAfterFirstDivision)
        };

        /// <summary>
        /// Static initializers run in textual order, so each array must stay declared above the
        /// EnumList built from it; moved below, the array would still be null when copied and the
        /// type's initialization would throw.
        /// </summary>
        internal static EnumList<ScaleBarLabelPosition> _labelPositionEnums =
            new EnumList<ScaleBarLabelPosition>(_labelPositionItems, ScaleBarLabelPosition.XXInvalidXX);

        /// <summary>
        /// A six-item subset of the label positions; BeforeLabels is index 0 here but index 1 in
        /// the full list.
        /// </summary>
        internal static EnumListItem<ScaleBarLabelPosition>[] _dualScaleBarPartLabelPositionItems = new EnumListItem<ScaleBarLabelPosition>[] {
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BeforeLabels, Resources.BeforeLabels),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AfterLabels, Resources.AfterLabels),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BeforeBar, Resources.BeforeBar),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AfterBar, Resources.AfterBar),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.AboveBothEnds, Resources.AboveBothEnds),
    new EnumListItem<ScaleBarLabelPosition>(ScaleBarLabelPosition.BelowBothEnds, Resources.BelowBothEnds)
        };

        /// <summary>
        /// Looking up a value outside the subset, such as AboveCenter, through Index gives -1, and
        /// Value(6) gives XXInvalidXX.
        /// </summary>
        internal static EnumList<ScaleBarLabelPosition> _dualScaleBarPartLabelPositionEnums =
            new EnumList<ScaleBarLabelPosition>(_dualScaleBarPartLabelPositionItems, ScaleBarLabelPosition.XXInvalidXX);

        /// <summary>
        /// Five fitting strategies, from AdjustDivision at index 0 to FixedBarWidth at index 4.
        /// </summary>
        internal static EnumListItem<ScaleBarFittingStrategy>[] _fittingStrategyItems = new EnumListItem<ScaleBarFittingStrategy>[] {
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustDivision, Resources.AdjustDivision),
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustNumberOfDivisions, Resources.AdjustNumberOfDivisions),
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustDivisionsAndDivision, Resources.AdjustDivisionsAndDivision),
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustWidth, Resources.AdjustWidth),
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.FixedBarWidth, Resources.FixedBarWidth)
        };

        /// <summary>
        /// The EnumList copies the array into its own list, so edits made through Items leave
        /// _fittingStrategyItems unchanged, and replacing array elements does not reach the list.
        /// </summary>
        internal static EnumList<ScaleBarFittingStrategy> _fittingStrategyEnums =
            new EnumList<ScaleBarFittingStrategy>(_fittingStrategyItems, ScaleBarFittingStrategy.XXInvalidXX);

        /// <summary>
        /// Keeps three strategies, leaving out AdjustDivisionsAndDivision and FixedBarWidth;
        /// AdjustWidth is index 2 here but index 3 in the full list.
        /// </summary>
        internal static EnumListItem<ScaleBarFittingStrategy>[] _dualScaleBarFittingStrategyItems = new EnumListItem<ScaleBarFittingStrategy>[] {
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustDivision, Resources.AdjustDivision),
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustNumberOfDivisions, Resources.AdjustNumberOfDivisions),
    new EnumListItem<ScaleBarFittingStrategy>(ScaleBarFittingStrategy.AdjustWidth, Resources.AdjustWidth)
        };

        /// <summary>
        /// Label lookups use exact, case-sensitive string Equals against the resource texts of this
        /// table only.
        /// </summary>
        internal static EnumList<ScaleBarFittingStrategy> _dualScaleBarFittingStrategyEnums =
            new EnumList<ScaleBarFittingStrategy>(_dualScaleBarFittingStrategyItems, ScaleBarFittingStrategy.XXInvalidXX);

        /// <summary>
        /// Nine label frequencies ending with EndsAndFirstDivision, which no other frequency table
        /// here contains.
        /// </summary>
        internal static EnumListItem<ScaleBarFrequency>[] _scaleBarFrequencyItems = new EnumListItem<ScaleBarFrequency>[] {
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.NoLabels, Resources.NoLabels),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.SingleLabel, Resources.SingleLabel),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.MajorDivisions,Resources.MajorDivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.Divisions, Resources.Divisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndFirstMidPoint, Resources.DivisionsAndFirstMidPoint),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndFirstSubdivisions, Resources.DivisionsAndFirstSubdivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndSubdivisions, Resources.DivisionsAndSubdivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsFirstSubAndFirstMidpoint, Resources.DivisionsFirstSubAndFirstMidpoint),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.EndsAndFirstDivision, Resources.EndsAndFirstDivision)
        };

        /// <summary>
        /// Value(8) gives EndsAndFirstDivision here, while the same index is past the end of the
        /// eight-item mark list and gives XXInvalidXX.
        /// </summary>
        internal static EnumList<ScaleBarFrequency> _scaleBarFrequencyEnums =
            new EnumList<ScaleBarFrequency>(_scaleBarFrequencyItems, ScaleBarFrequency.XXInvalidXX);

        /// <summary>
        /// The same first eight frequencies as the label list, but NoLabels is shown with the
        /// NoMarks text, so a lookup by label must use that text for this list.
        /// </summary>
        internal static EnumListItem<ScaleBarFrequency>[] _scaleBarMarkFrequencyItems = new EnumListItem<ScaleBarFrequency>[] {
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.NoLabels, Resources.NoMarks),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.SingleLabel, Resources.SingleLabel),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.MajorDivisions,Resources.MajorDivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.Divisions, Resources.Divisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndFirstMidPoint, Resources.DivisionsAndFirstMidPoint),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndFirstSubdivisions, Resources.DivisionsAndFirstSubdivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndSubdivisions, Resources.DivisionsAndSubdivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsFirstSubAndFirstMidpoint, Resources.DivisionsFirstSubAndFirstMidpoint)
        };

        /// <summary>
        /// Index(ScaleBarFrequency.EndsAndFirstDivision) returns -1 here because that value is not
        /// in this table.
        /// </summary>
        internal static EnumList<ScaleBarFrequency> _scaleBarMarkFrequencyEnums =
            new EnumList<ScaleBarFrequency>(_scaleBarMarkFrequencyItems, ScaleBarFrequency.XXInvalidXX);

        /// <summary>
        /// Six mark frequencies for dual scale bars, dropping DivisionsAndFirstMidPoint,
        /// DivisionsFirstSubAndFirstMidpoint and EndsAndFirstDivision;
        /// DivisionsAndFirstSubdivisions moves from index 5 to index 4.
        /// </summary>
        internal static EnumListItem<ScaleBarFrequency>[] _dualScaleBarMarkFrequencyItems = new EnumListItem<ScaleBarFrequency>[] {
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.NoLabels, Resources.NoMarks),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.SingleLabel, Resources.SingleLabel),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.MajorDivisions,Resources.MajorDivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.Divisions, Resources.Divisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndFirstSubdivisions, Resources.DivisionsAndFirstSubdivisions),
    new EnumListItem<ScaleBarFrequency>(ScaleBarFrequency.DivisionsAndSubdivisions, Resources.DivisionsAndSubdivisions)
        };

        internal static EnumList<ScaleBarFrequency> _dualScaleBarMarkFrequencyEnums =
            new EnumList<ScaleBarFrequency>(_dualScaleBarMarkFrequencyItems, ScaleBarFrequency.XXInvalidXX);

        /// <summary>
        /// Five vertical positions with CenterBar at index 1; RightOnBar and LeftOnBar appear only
        /// in this table.
        /// </summary>
        internal static EnumListItem<ScaleBarVerticalPosition>[] _scaleBarVerticalPositionItems = new EnumListItem<ScaleBarVerticalPosition>[] {
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.AboveBar, Resources.AboveBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.CenterBar, Resources.CenterBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.RightOnBar, Resources.RightOnBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.LeftOnBar, Resources.LeftOnBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.BelowBar, Resources.BelowBar)
        };
        internal static EnumList<ScaleBarVerticalPosition> _scaleBarVerticalPositionEnums =
            new EnumList<ScaleBarVerticalPosition>(_scaleBarVerticalPositionItems, ScaleBarVerticalPosition.XXInvalidXX);

        /// <summary>
        /// This table replaces the on-bar entries with AlignToTopBar and AlignToBottomBar, so
        /// CenterBar sits at index 2 here and index 1 gives AlignToTopBar.
        /// </summary>
        internal static EnumListItem<ScaleBarVerticalPosition>[] _scaleBarMarkVerticalPositionItems = new EnumListItem<ScaleBarVerticalPosition>[] {
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.AboveBar, Resources.AboveBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.AlignToTopBar, Resources.AlignToTopBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.CenterBar, Resources.CenterBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.AlignToBottomBar, Resources.AlignToBottomBar),
    new EnumListItem<ScaleBarVerticalPosition>(ScaleBarVerticalPosition.BelowBar, Resources.BelowBar)
        };
        /// <summary>
        /// Index(ScaleBarVerticalPosition.RightOnBar) returns -1 here, since that value is not in
        /// this table.
        /// </summary>
        internal static EnumList<ScaleBarVerticalPosition> _scaleBarMarkVerticalPositionEnums =
           new EnumList<ScaleBarVerticalPosition>(_scaleBarMarkVerticalPositionItems, ScaleBarVerticalPosition.XXInvalidXX);

        /// <summary>
        /// Three fill styles, Hollow at 0, Alternating at 1 and DoubleAlternating at 2; Value(3) or
        /// Value(-1) returns DoubleFillScaleBarStyle.XXInvalidXX.
        /// </summary>
        internal static EnumListItem<DoubleFillScaleBarStyle>[] _doubleFillScaleBarStyleItems = new EnumListItem<DoubleFillScaleBarStyle>[] {
    new EnumListItem<DoubleFillScaleBarStyle>(DoubleFillScaleBarStyle.Hollow, Resources.Hollow),
    new EnumListItem<DoubleFillScaleBarStyle>(DoubleFillScaleBarStyle.Alternating, Resources.Alternating),
    new EnumListItem<DoubleFillScaleBarStyle>(DoubleFillScaleBarStyle.DoubleAlternating, Resources.DoubleAlternating)
        };
        internal static EnumList<DoubleFillScaleBarStyle> _doubleFillScaleBarStyleEnums =
           new EnumList<DoubleFillScaleBarStyle>(_doubleFillScaleBarStyleItems, DoubleFillScaleBarStyle.XXInvalidXX);
    }
}
