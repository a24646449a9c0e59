/*
 * A single Focus method, so code can ask a popup page control to take focus without knowing its
 * concrete type.
 */
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

internal interface IControlFocus
{
    void Focus();
}
