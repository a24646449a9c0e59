/*
 * Declares an internal, sealed exception type that adds no state of its own and forwards its
 * message to the UtilityNetworkException base.
 */
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal sealed class TerminalConnectionErrorException : UtilityNetworkException
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can raise it.
        /// </summary>
        internal TerminalConnectionErrorException(string p) : base(p)
        {
        }
    }
}
