/*
 * Checks the add-in configuration and how MetadataInfo turns a frame's metadata into camera
 * parameters. The configuration test finds Config.daml relative to this source file and checks the
 * module, pane and dock pane ids. The frame tests start from Frame's base attributes and add
 * height attributes. They then check which heights become PlatformAltitude and AverageElevation,
 * whether geoid correction is requested, and when a frame counts as invalid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.FullMotionVideo;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using AvDLL;
using Xunit;

namespace Tests.FullMotionVideo
{
  public class FullMotionVideoModuleTests
  {
    /// <summary>
    /// CallerFilePath fills testFile with this source file's path, so the folder two levels up is
    /// found regardless of the working directory.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // The module's static fields hold WPF objects, so the module is not created here: the configuration names its
    // class under the id the code finds it by (FindModule("esri_FullMotionVideo")).
    [Fact]
    public void ConfigurationDeclaresTheModuleUnderTheIdTheCodeFindsItBy()
    {
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "079_ArcGISDesktopFullMotionVideo", "src", "Config.daml"));
      // Assert.Single fails if no insertModule has this id, or if more than one does.
      var module = Assert.Single(config.Descendants("insertModule"), m => (string)m.Attribute("id") == "esri_FullMotionVideo");
      // The module class is compared by full name, so renaming the class or moving it to another
      // namespace fails here.
      Assert.Equal(typeof(FullMotionVideoModule).FullName, (string)module.Attribute("className"));
      Assert.Contains(module.Descendants("pane"), p => (string)p.Attribute("id") == "esri_fullmotionvideo_playerPane");
      Assert.Contains(module.Descendants("dockPane"), p => (string)p.Attribute("id") == "esri_video_videoMetadataDockPane");
    }

    /// <summary>
    /// Time, sensor position, platform attitude, sensor angles and fields of view shared by every
    /// frame. The extra tuples are appended after them, so each test adds only the heights it is
    /// about.
    /// </summary>
    private static List<MetadataAttribute> Frame(params (MetaDataUID id, object value)[] extra)
    {
      var attributes = new List<MetadataAttribute>
      {
        new MetadataAttribute { Identifier = MetaDataUID.UID_UNIX_TIME_STAMP, Value = new DateTime(2020, 1, 2, 3, 4, 5) },
        new MetadataAttribute { Identifier = MetaDataUID.UID_SENSOR_LONGITUDE, Value = 10.5 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_SENSOR_LATITUDE, Value = 20.5 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_PLATFORM_HEADING_ANGLE, Value = 90.0 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_PLATFORM_PITCH_ANGLE, Value = 1.0 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_PLATFORM_ROLL_ANGLE, Value = 2.0 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_SENSOR_RELATIVE_AZIMUTH_ANGLE, Value = 3.0 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_SENSOR_RELATIVE_ELEVATION_ANGLE, Value = -45.0 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_SENSOR_HORIZONTAL_FIELD_OF_VIEW, Value = 30.0 },
        new MetadataAttribute { Identifier = MetaDataUID.UID_SENSOR_VERTICAL_FIELD_OF_VIEW, Value = 20.0 },
      };
      foreach (var (id, value) in extra)
        attributes.Add(new MetadataAttribute { Identifier = id, Value = value });
      return attributes;
    }

    // Job: a video frame's metadata read into the camera's parameters; ellipsoid heights are taken as they are.
    [Fact]
    public void AFrameWithEllipsoidHeightsReadsValidWithoutGeoidCorrection()
    {
      // Sensor ellipsoid height 1500 and frame-centre height 100; 640 × 480 is the image size, and
      // its width comes back as ImageColumns.
      var info = new MetadataInfo(Frame((MetaDataUID.UID_SENSOR_ELLIPSOID_HEIGHT, 1500.0), (MetaDataUID.UID_FRAME_CENTER_HEIGHT_ABOVE_ELLIPSOID, 100.0)), 640, 480);

      Assert.True(info.IsValid);
      Assert.Equal(1500.0, info.CameraTransformParams.PlatformAltitude);
      Assert.Equal(100.0, info.CameraTransformParams.AverageElevation);
      Assert.False(info.CameraTransformParams.CorrectGeoidPlatformAltitude);
      Assert.False(info.CameraTransformParams.CorrectGeoidFrameCenter);
      Assert.Equal(640.0, info.CameraTransformParams.ImageColumns);
    }

    [Fact]
    public void TrueAltitudeAndFrameCenterElevationAskForGeoidCorrection_NoAltitudeInvalidatesTheFrame()
    {
      // True altitude 1400 and frame-centre elevation 90 take the place of the ellipsoid fields,
      // and the test expects both geoid-correction flags to be set.
      var info = new MetadataInfo(Frame((MetaDataUID.UID_SENSOR_TRUE_ALTITUDE, 1400.0), (MetaDataUID.UID_FRAME_CENTER_ELEVATION, 90.0)), 640, 480);
      Assert.True(info.IsValid);
      Assert.True(info.CameraTransformParams.CorrectGeoidPlatformAltitude);
      Assert.True(info.CameraTransformParams.CorrectGeoidFrameCenter);
      Assert.Equal(90.0, info.CameraTransformParams.AverageElevation);

      // With no altitude of either kind the frame is invalid, and AverageElevation is NaN rather
      // than zero.
      var noAltitude = new MetadataInfo(Frame(), 640, 480);
      Assert.False(noAltitude.IsValid);
      Assert.True(double.IsNaN(noAltitude.CameraTransformParams.AverageElevation));
    }
  }
}
