using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SACompareUtil
    {
        /// <summary>
        /// Removes one comparison model from its .sac file (as SAModelsUtil.DeleteSAModel removes a suitability model
        /// from its .sam file): its entry and its place in the Info's ModelNames and ModelTypes, which stay in step;
        /// the file is written again. False when the file or the named comparison is missing.
        /// </summary>
        internal bool DeleteSAComparisonModel(string path, string name)
        {
            if (!File.Exists(path))
                return false;

            JObject jobj;
            using (StreamReader reader = new StreamReader(path))
                jobj = JObject.Parse(reader.ReadToEnd());

            var models = jobj["SAComparisonModels"] as JObject;
            if (models?[name] is not JObject)
                return false;

            var infoObj = (JObject)models["Info"];
            var modelNames = (JArray)infoObj["ModelNames"];
            int idx = modelNames.TakeWhile(x => x.ToString() != name).Count();
            if (idx < modelNames.Count)
            {
                modelNames.RemoveAt(idx);
                var modelTypes = infoObj["ModelTypes"] as JArray;
                if (modelTypes != null && idx < modelTypes.Count)
                    modelTypes.RemoveAt(idx);
            }
            models.Remove(name);

            using (StreamWriter file = File.CreateText(path))
                file.Write(JsonConvert.SerializeObject(jobj, Formatting.Indented));
            return true;
        }
    }
}
