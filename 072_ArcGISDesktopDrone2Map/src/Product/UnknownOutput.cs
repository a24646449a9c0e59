using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// An output of a project file whose type this version doesn't know: its JSON is kept and
    /// written back, so that a version that knows it reads it again.
    /// </summary>
    internal class UnknownOutput : ProjectOutput
    {
        public UnknownOutput()
        {
            Type = ProjectProductTypeEnum.Unknown;
            Flags = ProjectOutputFlags.UnsupportedOutput | ProjectOutputFlags.DoNotAddToMaps | ProjectOutputFlags.ManagedInternalOutput;
        }

        [JsonProperty(Constants.c_UnknownJsonAttribute)]
        public JObject UnknownRep { get; set; }
    }

    /// <summary>
    /// An enabled product type of a project file that this version doesn't know, kept as it was.
    /// </summary>
    internal class UnknownOutputProductInfo : OutputProductInfo
    {
        public UnknownOutputProductInfo()
        {
            Type = ProjectProductTypeEnum.Unknown;
            DataType = ProjectProductDataTypeEnum.Unknown;
        }

        [JsonProperty(Constants.c_UnknownJsonAttribute)]
        public JObject UnknownRep { get; set; }
    }
}
