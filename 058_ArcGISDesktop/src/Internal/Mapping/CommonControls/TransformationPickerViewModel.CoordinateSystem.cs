namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
    internal partial class TransformationPickerViewModel
    {
        /// <summary>
        /// The map pages' coordinate system under the name the view model uses: inside this namespace the
        /// name CoordinateSystem would find the namespace CommonControls.CoordinateSystem before the file's alias.
        /// </summary>
        internal class CoordinateSystem : Views.PropertyPages.Map.CoordinateSystem
        {
            public CoordinateSystem(string name, int wkid, string wkt) : base(name, wkid, wkt) { }
        }
    }
}
