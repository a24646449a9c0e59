using System.IO;

namespace dalraRa.ReportingCoreBase.Properties
{
    /// <summary>
    /// The settings that ship inside the assembly.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The report styles (ReportStyles.xml): the view styles with their override styles, and the
        /// chart palette.
        /// </summary>
        internal static string ReportStyles => Read("ReportStyles.xml");

        private static string Read(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources).Namespace + "." + name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
