/*
 * Pairs a name string with a System.Version, both internally settable.
 */
using System;

namespace ArcGIS.Pro.Help
{
    class LanuagePackSetting
    {
        internal string Name { get; set; }
        internal Version LPVersion { get; set; }
    }
}
