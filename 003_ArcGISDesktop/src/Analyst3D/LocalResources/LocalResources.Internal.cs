namespace ArcGIS.Desktop.Analyst3D.LocalResources
{
	// The resource classes that SurfaceLayerUtils names under this namespace stand under
	// Internal.Analyst3D.LocalResources (the same manifest names); these join them.
	internal class LASClassCodeRes : ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASClassCodeRes { }
	internal class LASReturnRes : ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASReturnRes { }
	internal class LASClassFlagRes : ArcGIS.Desktop.Internal.Analyst3D.LocalResources.LASClassFlagRes { }
	internal class TINSurfaceTypeRes : ArcGIS.Desktop.Internal.Analyst3D.LocalResources.TINSurfaceTypeRes { }
}
