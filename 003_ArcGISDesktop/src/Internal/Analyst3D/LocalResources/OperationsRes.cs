namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources
{
    /// <summary>The texts of the part's undoable operations (their category and names).</summary>
    internal class OperationsRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.OperationsRes", typeof(OperationsRes).Assembly);

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        /// <summary>The undo category of the part's operations.</summary>
        internal static string CategoryAnalyst3D => GetResourceString("CategoryAnalyst3D");

        /// <summary>The name of a surface layer renderer change ({0}: the layer's name).</summary>
        internal static string UndoRedoUpdateSurfaceLayerRenderer => GetResourceString("UndoRedoUpdateSurfaceLayerRenderer");

        /// <summary>The name of a point cloud layer renderer change ({0}: the layer's name).</summary>
        internal static string UndoRedoUpdatePointCloudLayerRenderer => GetResourceString("UndoRedoUpdatePointCloudLayerRenderer");
    }
}
