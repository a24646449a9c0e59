/*
 * Writes a minimal EXIF JPEG to a temp file and checks that ExifUtils reads back the camera and a
 * signed GPS position. The finally block deletes the file even when an assertion fails.
 */
using System;
using System.IO;
using System.Text;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class DroneImageTagsTests
  {
    // A drone photo's EXIF tags give the drone page its image record: the camera, and the GPS
    // position signed by its references (west negative).
    [Fact]
    public void DronePhotoTagsGiveCameraAndSignedGPSPosition()
    {
      var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
      try
      {
        File.WriteAllBytes(path, MakeJpeg());
        var tags = ExifUtils.QueryExifTags(path);

        Assert.True(tags.IsValidImage);
        Assert.Equal("DJI FC1", tags.CameraID);
        Assert.True(tags.IsValidGeoTags && tags.HasLatRef && tags.HasLonRef && tags.HasAltRef);
        // 34 + 30/60 gives 34.5, and 117 + 15/60 gives 117.25, which the W reference makes
        // negative.
        Assert.Equal(34.5, tags.Latitude, 6);
        Assert.Equal(-117.25, tags.Longitude, 6);
        Assert.Equal(120.5, tags.Altitude, 6);
        Assert.Equal("117° 15' 0.00\" W", ExifUtils.ConvertToDMSString(tags.Longitude, false));
      }
      finally
      {
        File.Delete(path);
      }
    }

    // A JPEG with one EXIF segment: make, model and a GPS directory (34 30 0 N, 117 15 0 W, 120.5 m).
    private static byte[] MakeJpeg()
    {
      var tiff = new MemoryStream();
      var w = new BinaryWriter(tiff);
      void Entry(ushort tag, ushort type, uint count, byte[] value) { w.Write(tag); w.Write(type); w.Write(count); w.Write(value); }
      byte[] Long(uint v) => BitConverter.GetBytes(v);
      void Rational(uint n, uint d) { w.Write(n); w.Write(d); }

      // This is a little-endian TIFF header: the byte order, the magic 42, then IFD0 at offset 8.
      // All offsets below count from the start of this header.
      w.Write(Encoding.ASCII.GetBytes("II")); w.Write((ushort)42); w.Write(8u);
      w.Write((ushort)3);
      Entry(0x010F, 2, 4, Encoding.ASCII.GetBytes("DJI\0"));
      Entry(0x0110, 2, 4, Encoding.ASCII.GetBytes("FC1\0"));
      // The GPS IFD pointer is 8 header bytes + 2 count bytes + 3 entries of 12 bytes + 4 next-IFD
      // bytes, which puts the GPS directory at 50.
      Entry(0x8825, 4, 1, Long(50));
      w.Write(0u);
      w.Write((ushort)6);
      Entry(0x0001, 2, 2, Encoding.ASCII.GetBytes("N\0\0\0"));
      // Rationals don't fit in an entry's four value bytes, so they follow the GPS IFD at 50 + 2 +
      // 6×12 + 4 = 128. Each set of three rationals takes 24 bytes, giving 152 and then 176.
      Entry(0x0002, 5, 3, Long(128));
      Entry(0x0003, 2, 2, Encoding.ASCII.GetBytes("W\0\0\0"));
      Entry(0x0004, 5, 3, Long(152));
      Entry(0x0005, 1, 1, new byte[4]);
      Entry(0x0006, 5, 1, Long(176));
      w.Write(0u);
      Rational(34, 1); Rational(30, 1); Rational(0, 1);
      Rational(117, 1); Rational(15, 1); Rational(0, 1);
      Rational(241, 2);
      w.Flush();

      var exif = new MemoryStream();
      var body = tiff.ToArray();
      // The APP1 length counts its own two bytes and the six-byte Exif identifier as well as the
      // TIFF body.
      int length = 2 + 6 + body.Length;
      exif.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xE1, (byte)(length >> 8), (byte)length });
      exif.Write(Encoding.ASCII.GetBytes("Exif\0\0"));
      exif.Write(body);
      exif.Write(new byte[] { 0xFF, 0xD9 });
      return exif.ToArray();
    }
  }
}
