/*
 * Tests a user camera database kept in a JSON file under a temporary folder. Profiles are added,
 * updated and removed through one instance, and a second instance on the same path then shows what
 * was written. A helper builds profiles that share one camera id and differ only by model, so the
 * tests can check which of them is the default.
 */
using System;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Camera;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using Xunit;

namespace Tests.Drone2Map
{
    public class UserCameraDatabaseTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the folder name gives each test its own file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "d2m-camdb-" + Guid.NewGuid().ToString("N"), "usercamdb.json");

        public void Dispose()
        {
            try { Directory.Delete(Path.GetDirectoryName(_file), true); } catch (IOException) { }
        }

        /// <summary>
        /// Only the model differs, so every profile lands under the same camera id.
        /// </summary>
        private static CameraParameters Camera(string model) =>
            new CameraParameters { CameraID = "DJI_FC6310", CameraMake = "DJI", CameraModel = model, FocalLength = 8.8, PixelSize = 2.41, Columns = 5472, Rows = 3648 };

        // Profiles of one camera id keep exactly one default: the first added becomes it, a new default takes
        // it over, and removing the default hands it to a remaining profile; the file holds them for the next run.
        [Fact]
        public void ProfilesOfOneCameraKeepOneDefaultAndAreSavedToTheFile()
        {
            var database = new UserCameraDatabase(_file);
            // AddCamera returns the alias that later lookups and removal use.
            var first = database.AddCamera(Camera("FC6310 calibrated"));
            var second = database.AddCamera(Camera("FC6310 field"));
            Assert.True(database.ContainsCameraAndIsDefault(first));
            Assert.False(database.ContainsCameraAndIsDefault(second));

            var third = database.AddCamera(Camera("FC6310 lab"), isDefault: true);
            Assert.Equal(third, database.FindDefaultCamera("DJI_FC6310").Alias);
            Assert.False(database.ContainsCameraAndIsDefault(first));

            Assert.True(database.RemoveCamera(third));
            // A second instance on the same path shows that the removal was saved.
            var reopened = new UserCameraDatabase(_file);
            Assert.Equal(2, reopened.CameraCount);
            // Two profiles remain after the default was removed, and exactly one of them is the
            // default.
            Assert.Single(reopened.FindCameras("DJI_FC6310").Where(x => x.IsDefault));
            Assert.Equal(CameraParameterSourceEnum.UserDB, reopened.FindCameraByAlias(second).CameraParameterSource);
            Assert.Equal(new[] { "DJI" }, reopened.GetAllMakes("DJI_FC6310"));
        }

        // Updating a profile keeps its alias and replaces its parameters; an unknown alias changes nothing.
        [Fact]
        public void UpdateKeepsTheAliasAndRefusesAnUnknownOne()
        {
            var database = new UserCameraDatabase(_file);
            var alias = database.AddCamera(Camera("FC6310"));
            var changed = database.FindCameraByAlias(alias);
            changed.FocalLength = 9.1;
            Assert.True(database.UpdateCamera(changed));
            Assert.Equal(9.1, database.FindCameraByAlias(alias).FocalLength);
            // As the id's only profile it stayed the default through the update.
            Assert.True(database.FindCameraByAlias(alias).IsDefault);

            var unknown = Camera("other");
            // A fresh GUID alias matches no stored profile.
            unknown.Alias = Guid.NewGuid().ToString();
            Assert.False(database.UpdateCamera(unknown));
            Assert.Equal(1, database.CameraCount);
        }
    }
}
