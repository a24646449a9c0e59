using System.Globalization;
using System.Resources;

namespace ArcGIS.Desktop.Internal.Metadata.Properties
{
    /// <summary>
    /// The captions that the metadata style sheets ask for by name, looked up in the culture of
    /// the calling thread; arguments, where given, fill the caption's placeholders.
    /// </summary>
    internal partial class XsltResources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("ArcGIS.Desktop.Internal.Metadata.Properties.XsltResources", typeof(XsltResources).Assembly));

        internal static string GetResourceString(string key, params string[] args)
        {
            string value = ResourceManager.GetString(key, CultureInfo.CurrentUICulture);
            if (value == null || args == null || args.Length == 0)
                return value;
            return string.Format(CultureInfo.CurrentCulture, value, args);
        }
    }
}
