/*
 * S58Check holds one check's category, number, description, resolution and conformity text in
 * settable properties, built through an empty parameterless constructor.
 */
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class S58Check
    {
        public S58Check()
        { }

        public S58Category Category { get; set; }
        public string CheckNumber { get; set; }
        public string Description { get; set; }
        public string Resolution { get; set; }
        public string S58Conformity { get; set; }
    }
}
