/*
 * Eight compass points in clockwise order from North, with 0 meaning unknown.
 */
namespace ArcGIS.Desktop.LocationReferencing
{
  enum Direction
  {
    Unknown = 0,
    North = 1,
    NorthEast = 2,
    East = 3,
    SouthEast = 4,
    South = 5,
    SouthWest = 6,
    West = 7,
    NorthWest = 8
  }

}
