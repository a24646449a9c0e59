/*
 * Lists five internal save-as choices whose numbers, 0 through 4, are assigned explicitly.
 */
using System.Windows;


namespace ArcGIS.Desktop.Metadata
{
    internal enum SaveAsOptions
    {
        esriMDSaveAsHTML = 0,
        esriMDSaveAsXMLAll = 1,
        esriMDSaveAsXMRemoveMachineNames = 2,
        esriSaveAsRemoveAllSensitive = 3,
        esriSaveAsTemplate = 4
    }
}
