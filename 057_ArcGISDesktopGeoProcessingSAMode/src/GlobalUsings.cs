// The dynamic record that the suitability and locate pages fill: the first-commit class of the
// second application, in 071 (referenced), under the name these files use.
global using ObservableDynamicObject = ArcGIS.Desktop.Internal.Drone2Map.ObservableDynamicObject;
// The raster statistics item that SAModelsUtil builds stretch statistics with: the first-commit class of 003, moved down
// into 058 (its namespace kept).
global using StatisticsItem = ArcGIS.Desktop.Internal.Analyst3D.Symbology.StatisticsItem;
