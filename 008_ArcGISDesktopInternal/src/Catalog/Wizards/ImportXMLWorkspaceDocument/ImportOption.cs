/*
 * Values start at 1, so default(ImportOption) matches neither member.
 */
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.ImportXMLWorkspaceDocument
{
    internal enum ImportOption
    {
        ImportDataAndSchema = 1,
        ImportSchema = 2,
    }
}
