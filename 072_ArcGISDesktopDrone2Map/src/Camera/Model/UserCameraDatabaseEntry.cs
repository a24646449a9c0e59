using System.Reflection;
using ArcGIS.Desktop.DataSourcesRaster;
using DataSourcesRaster = ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Camera.Model
{
    /// <summary>
    /// One camera profile in the user's camera database: the camera's parameters and whether the
    /// profile is the default one for its camera id.
    /// </summary>
    internal class UserCameraDatabaseEntry : CameraParameters
    {
        [JsonProperty("default")]
        public bool IsDefault { get; set; }

        public UserCameraDatabaseEntry()
        {
        }

        /// <summary>
        /// A profile holding a copy of every parameter of the camera.
        /// </summary>
        public UserCameraDatabaseEntry(CameraParameters camera)
        {
            foreach (PropertyInfo property in typeof(CameraParameters).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite)
                {
                    property.SetValue(this, property.GetValue(camera));
                }
            }
        }

        public new UserCameraDatabaseEntry Clone() => (UserCameraDatabaseEntry)MemberwiseClone();

        /// <summary>
        /// Profiles are one when their aliases are, so a copy handed out by the database finds its
        /// stored profile (to remove it, for example).
        /// </summary>
        public override bool Equals(object obj) => obj is UserCameraDatabaseEntry other && string.Equals(Alias, other.Alias);

        public override int GetHashCode() => Alias?.GetHashCode() ?? 0;

        /// <summary>
        /// The profile as the raster type's camera properties (make, model, id, lens and sensor).
        /// </summary>
        public INativePropertySet ToNativePropertySet()
        {
            INativePropertySet set = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_CameraMake, CameraMake);
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_CameraModel, CameraModel);
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_CameraID, CameraID);
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_FocalLength, FocalLength);
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_Pixelsize, PixelSize);
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_Columns, Columns);
            set.AddKeyValue(DataSourcesRaster.Constants.c_RasterType_UAVUAS_Rows, Rows);
            return set;
        }
    }
}
