// The dynamic record that the suitability and locate pages fill: the first-commit class of the
// second application, in 071 (referenced), under the name these files use.
global using ObservableDynamicObject = ArcGIS.Desktop.Internal.Drone2Map.ObservableDynamicObject;
