using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class JsonSerializerTests
  {
    // A list with a null entry is written with a JSON null in its place.
    [Fact]
    public void SaveObject_WritesNullEntryOfList()
    {
      var serializer = new JsonSerializer();

      string json = serializer.SaveObject(new List<object> { "a", null });

      Assert.Equal("[\"a\",null]", json);
    }

    public class Loaded
    {
      public string Name { get; set; }
      public bool Initialized { get; set; }

      [OnDeserialized]
      private void OnLoaded(StreamingContext context)
      {
        Initialized = true;
      }
    }

    // A private deserialization callback, as is customary, runs after loading.
    [Fact]
    public void LoadObject_RunsPrivateOnDeserializedCallback()
    {
      var serializer = new JsonSerializer();
      using var stream = new MemoryStream(Encoding.UTF8.GetBytes("{\"Name\":\"roads\"}"));

      Loaded result = serializer.LoadObject<Loaded>(stream);

      Assert.Equal("roads", result.Name);
      Assert.True(result.Initialized);
    }
  }
}
