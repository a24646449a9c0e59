/*
 * Option enums for Maplex label engine properties: orientation, spread control, standard line
 * position, point offset measure, duplicate removal, character and word spreading, abbreviation,
 * and graticule alignment. Each one is numbered implicitly from 0.
 */
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  internal enum OrientationType
  {
    Line,
    Page
  }

  internal enum SpreadControl
  {
    Default,
    FillFeature,
    Fixed
  }

  internal enum StandardLinePosition
  {
    Horizontal,
    Parallel,
    Curved,
    Perpendicular
  }

  internal enum MaplexPointOffsetMeasureType
  {
    SimplifiedSymbol,
    FeatureGeometry,
    ExactSymbolOutline
  }

  internal enum MaplexRemoveDuplicatesType
  {
    None,
    Fixed,
    All
  }

  internal enum MaplexSpreadCharactersType
  {
    None,
    Fixed,
    All
  }

  internal enum MaplexSpreadWordsType
  {
    None,
    Fixed,
    All
  }

  internal enum MaplexAbbreviationOptions
  {
    None,
    AbbreviationOnly,
    TruncationOnly,
    AbbreviationAndTruncation
  }

  /// <summary>
  /// This RemoveDuplicates enum has a member of the same name and is a separate type from
  /// MaplexRemoveDuplicatesType, so values of one do not convert implicitly to the other.
  /// </summary>
  internal enum RemoveDuplicates
  {
    RemoveDuplicates,
    OnePerFeature,
    OnePerPart
  }

  internal enum MaplexGraticuleAlignmentTypeEx
  {
    None,
    Straight,
    StraightNoFlip,
    Curved,
    CurvedNoFlip
  }
}
