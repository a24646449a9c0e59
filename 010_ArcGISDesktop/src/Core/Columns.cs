/*
 * Column flags; every value but Name (zero) is its own bit, so values combine.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum Columns
	{
		Name = 0,
		Type = 1,
		Date = 2,
		Path = 4,
		Size = 8,
    Category = 16,
    Key = 32,    
    Owner = 64,
    Alias = 128,
    Created = 256,
    AvgRating = 512,
    NumViews = 1024,
    Score = 2048,
    FeatureType = 4096
  }
}
