/*
 * Adapts a schema builder to callback-driven execution. The constructor rejects geodatabase
 * datastores, copies each queued token into a SchemaOperationDetails list, and then clears the
 * builder. Operations exposes that copy. ExecuteOperation passes one operation's XML to the
 * builder's internal build; if that throws, it stores the exception for GetException and returns
 * false instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Internal.Data.DDL
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class SchemaBuilderCallBack : ISchemaBuilderCallBack
  {
    /// <summary>
    /// Holds the last failure from ExecuteOperation. It stays null until an operation throws and is
    /// not reset by a later success.
    /// </summary>
    private Exception _exception;
    private ArcGIS.Core.Data.DDL.SchemaBuilder _sb;
    private List<SchemaOperationDetails> _operations = new List<SchemaOperationDetails>();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public SchemaBuilderCallBack(
        ArcGIS.Core.Data.DDL.SchemaBuilder sb)
    {
      if (sb.Datastore is ArcGIS.Core.Data.Geodatabase)
      {
        throw new InvalidOperationException("Invalid datastore. The specified datastore must be a knowledge graph");
      }
      _exception = null;
      _sb = sb;
      // Capture must come before Clear, because the copy is read from the builder's current
      // tokens.
      CaptureOperations(_operations);
      _sb.Clear();
    }

    #region ISchemaBuilderCallBack Members

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Exception GetException()
    {
      return _exception;
    }

    public GeodatabaseException TranslateException(COMException exObj)
    {
      return GeodatabaseExceptionUtil.TranslateException(exObj);
    }

    public List<SchemaOperationDetails> Operations
    {
      get
      {
        return _operations;
      }
    }

    private void CaptureOperations(List<SchemaOperationDetails> operations)
    {
      var tokens = _sb.Tokens;
      foreach (var thisToken in tokens)
      {
        // The first item of OperationInfo becomes the operation name and the second becomes the
        // object name.
        var operation = new SchemaOperationDetails() { OperationXml = thisToken.OperationsXml, OperationName = thisToken.OperationInfo.Item1, ObjectName = thisToken.OperationInfo.Item2 };
        operations.Add(operation);
      }
    }
    #endregion
    [EditorBrowsable(EditorBrowsableState.Never)]
    bool ISchemaBuilderCallBack.ExecuteOperation(string operationXml)
    {
      bool success = true;
      try
      {
        success = _sb.BuildOperationInternal(operationXml);
      }
      catch (Exception ex)
      {
        // The exception is stored rather than rethrown, so the caller gets false and can fetch the
        // cause through GetException.
        _exception = ex;
        success = false;
      }
      return success;
    }
  }
}
