namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A page of the project (the processing report): an HTML file with the files it shows.
    /// </summary>
    internal abstract class HtmlOutput : ProjectOutput
    {
        protected HtmlOutput()
        {
            DataType = ProjectProductDataTypeEnum.Html;
            DefaultExtension = ".html";
            Flags |= ProjectOutputFlags.DoNotAddToMaps | ProjectOutputFlags.DoNotClip;
        }
    }
}
