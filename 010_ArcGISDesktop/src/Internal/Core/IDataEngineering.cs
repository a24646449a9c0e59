/*
 * Opens a dialog for the given object; fieldNames is nullable and defaults to null.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System.Collections.Generic;

    public interface IDataEngineering
    {
        void OpenDataEngineeringDialog(object MapMember, List<string>? fieldNames = null);
    }
}
