using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
    /// <summary>
    /// The template of a template package that the user chose (the new project options' custom template).
    /// </summary>
    internal class CustomTemplate : Drone2MapTemplate
    {
        private static CustomTemplate _instance;

        private CustomTemplate()
        {
            Label = Strings.CustomTemplate;
            Id = "Custom";
            TemplateType = Drone2MapTemplateEnum.Custom;
        }

        public static CustomTemplate Instance => _instance ?? (_instance = new CustomTemplate());
    }
}
