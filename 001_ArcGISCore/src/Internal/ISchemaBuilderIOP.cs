/*
 * Creates and deletes file, mobile and memory geodatabases, creates a file knowledge graph, and
 * applies schema changes. Each create call returns a workspace handle, and Build takes such a
 * handle along with operations serialized as XML.
 */
using System;
using ArcGIS.Core.Data;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("02DC3BCC-42FA-4BDC-A56E-DA33A4243C1F")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISchemaBuilderIOP
  {
    IntPtr SchemaBuilder_CreateFileGeodatabase(string directoryPath, string geodatabaseName);
    IntPtr SchemaBuilder_CreateMobileGeodatabase(string directoryPath, string geodatabaseName);
    IntPtr SchemaBuilder_CreateMemoryGeodatabase(string geodatabaseName);
    IntPtr SchemaBuilder_CreateFileKnowledgeGraph(string directoryPath, string kgFileName, string jsonProperties);
    void SchemaBuilder_DeleteFileGeodatabase(string geodatabasePath);
    void SchemaBuilder_DeleteMobileGeodatabase(string geodatabasePath);
    /// <summary>
    /// Memory geodatabases are deleted by name; the other two kinds are deleted by path.
    /// </summary>
    void SchemaBuilder_DeleteMemoryGeodatabase(string geodatabaseName);
    void SchemaBuilder_Build(IntPtr workspaceHandle, string operationsXml, out string operationResultsXml);

  }
}
