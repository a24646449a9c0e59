/*
 * Holds a camera's configurations, each with its project templates, and answers template and
 * sensor lookups by scanning configs in list order and then their templates. AddConfig merges a
 * config into one of the same name, so names stay unique when configs arrive through it. Clone
 * rebuilds the camera through AddConfig from cloned configs. CreateRigConfig turns one parsed row
 * into a config with a single template, and repeated AddConfig calls gather those rows under one
 * camera.
 */
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    internal class RigCamera
    {
        [JsonProperty(PropertyName = "cameraId")]
        public string CameraIdentifier { get; set; }

        /// <summary>
        /// Configs is left out of JSON reading and writing, so it is filled through AddConfig
        /// rather than by deserializing a camera.
        /// </summary>
        [JsonIgnore]
        public List<RigConfig> Configs { get; set; } = new List<RigConfig>();

        public void AddConfig(RigConfig config)
        {
            // Names are compared with ordinal string equality. On a match, only the incoming
            // templates are kept, so the existing config's SensorName wins over the incoming one.
            var cfg = Configs.FirstOrDefault(x=>x.ConfigName == config.ConfigName);
            if(cfg != null)
            {
                cfg.Templates.AddRange(config.Templates);
                return;
            }
            Configs.Add(config);
        }

        public bool HasTemplate(Drone2MapTemplateEnum template)
        {
            return Configs.Any(x=>x.Templates.Any(y=>y.ProjectTemplate == template));
        }

        public Drone2MapTemplateEnum DefaultProjectTemplate
        {
            get
            {
                // The default is the first template of the first config; with no configs or
                // templates this returns the enum's default value.
                return Configs.FirstOrDefault()?.Templates.FirstOrDefault()?.ProjectTemplate ?? default(Drone2MapTemplateEnum);
            }
        }

        /// <summary>
        /// Returns null when Configs is null or empty.
        /// </summary>
        public string ConfigName => Configs?.FirstOrDefault()?.ConfigName;

        /// <summary>
        /// Like ConfigName, this reads only the first config, even when later configs name a
        /// different sensor.
        /// </summary>
        public string SensorName => Configs?.FirstOrDefault()?.SensorName;

        public SensorTypeEnum GetSensorType(Drone2MapTemplateEnum template)
        {
            // Every config is searched in order, matching HasTemplate; a missing template falls
            // back to Generic.
            var pTemplate = Configs.SelectMany(x => x.Templates).FirstOrDefault(y => y.ProjectTemplate == template);
            if (pTemplate != null)
                return pTemplate.SensorType;
            return SensorTypeEnum.Generic;
        }

        public RigProjectTemplate GetTemplate(Drone2MapTemplateEnum template)
        {
            // Like GetSensorType, this looks in every config and returns null when the
            // template is not there.
            return Configs.SelectMany(x => x.Templates).FirstOrDefault(y => y.ProjectTemplate == template);
        }

        /// <summary>
        /// The result is a new list in config order and then template order, with duplicates kept.
        /// </summary>
        public List<RigProjectTemplate> GetAllTemplates()
        {
            var templates = new List<RigProjectTemplate>();
            foreach (var cfg in Configs)
            {
                templates.AddRange(cfg.Templates);
            }
            return templates;
        }

        /// <summary>
        /// A template listed under two configs appears twice here, once for each config.
        /// </summary>
        public List<Drone2MapTemplateEnum> GetAllProjectTemplates()
        {
            var templates = new List<Drone2MapTemplateEnum>();
            foreach(var cfg in Configs)
            {
                foreach(var t in cfg.Templates)
                {
                    templates.Add(t.ProjectTemplate);
                }
            }
            return templates;
        }

        /// <summary>
        /// Because copies go through AddConfig, source configs sharing a name end up merged into a
        /// single config in the clone.
        /// </summary>
        public RigCamera Clone()
        {
            var rigCam = new RigCamera();
            rigCam.CameraIdentifier = CameraIdentifier;
            foreach (var cfg in Configs)
            {
                rigCam.AddConfig(cfg.Clone());
            }
            return rigCam;
        }
    }

    internal class RigConfig
    {
        [JsonProperty(PropertyName="config")]
        public string ConfigName { get; set; }
        [JsonProperty(PropertyName = "sensorName")]
        public string  SensorName { get; set; }
        [JsonProperty(PropertyName = "templates")]
        public List<RigProjectTemplate> Templates { get; set; } = new List<RigProjectTemplate>();

        /// <summary>
        /// Row layout is items[1] for the config name and items[2] for the sensor name.
        /// CreateProjectTemplate reads the same array from index 3 onward and may return null,
        /// which is then stored as the config's only template.
        /// </summary>
        public static RigConfig CreateRigConfig(string[] items)
        {
            if (items == null || items.Length < 2)
                return null;

            var cfgName = items[1];
            var cfgSensorName = items[2];
            var template = RigProjectTemplate.CreateProjectTemplate(items);
            return new RigConfig
            {
                ConfigName = cfgName,
                SensorName = cfgSensorName,
                Templates = { template }
            };
        }

        public RigConfig Clone()
        {
            var rigCfg = new RigConfig();
            rigCfg.ConfigName = ConfigName;
            rigCfg.SensorName = SensorName;
            var templates = new List<RigProjectTemplate>();
            foreach (var t in Templates)
            {
                // Null templates, such as those left by a failed CreateProjectTemplate, are
                // dropped from the copy rather than cloned.
                if(t != null)
                    templates.Add(t.Clone());
            }
            rigCfg.Templates.AddRange(templates);
            return rigCfg;
        }
    }


}
