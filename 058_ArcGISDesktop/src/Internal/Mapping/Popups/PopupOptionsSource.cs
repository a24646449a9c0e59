using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups;

/// <summary>
/// A popup configured over something other than a map member (a properties source): its name, the popup info
/// the pages edit, and the commit that stores that popup info where the source keeps it.
/// </summary>
public interface PopupOptionsSource
{
    string Name { get; }

    CIMPopupInfo PopupDefinition { get; }

    Task Commit(string message);
}
