using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Unit MenutItem class inheriting from MenuItem with specific properties for unit.
    /// </summary>
    internal class UnitMenuItem : MenuItem
    {
        /// <summary>
        /// Gets or sets the NumberFormat of the unit.
        /// </summary>
        public NumberFormat<CIMNumericFormat> UnitFormat { get; set; }
    }
}
