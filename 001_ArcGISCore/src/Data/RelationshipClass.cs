using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A relationship between the rows of an origin and a destination table.
  /// </summary>
  public class RelationshipClass : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RelationshipClass(IntPtr relationshipClassHandle, Datastore datastore) : base(relationshipClassHandle, datastore)
    {
    }

    public override DatasetType Type => DatasetType.RelationshipClass;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle()
    {
      return GetDefinition();
    }

    /// <summary>The definition of the relationship class.</summary>
    public new RelationshipClassDefinition GetDefinition()
    {
      return new RelationshipClassDefinition(GetDefinitionHandle(), GetDatastoreInternal());
    }

    /// <summary>The destination rows related to the origin rows of the given object IDs.</summary>
    public System.Collections.Generic.IReadOnlyList<Row> GetRowsRelatedToOriginRows(System.Collections.Generic.IEnumerable<long> originObjectIDs)
    {
      ValidateCall();
      if (originObjectIDs == null)
        throw new ArgumentNullException(nameof(originObjectIDs));
      try
      {
        IntPtr[] rowHandles = Interop.RelationshipClass.RelationshipClass_GetRowsRelatedToOriginRows(Handle, System.Linq.Enumerable.ToArray(originObjectIDs));
        var rows = new System.Collections.Generic.List<Row>();
        foreach (IntPtr rowHandle in rowHandles ?? Array.Empty<IntPtr>())
        {
          Row row = Interop.CreateRowWrapper(rowHandle, false);
          if (row != null)
            rows.Add(row);
        }
        return rows;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }

  /// <summary>
  /// A relationship class whose relationships are rows of their own, with attributes.
  /// </summary>
  public sealed class AttributedRelationshipClass : RelationshipClass
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AttributedRelationshipClass(IntPtr relationshipClassHandle, Datastore datastore) : base(relationshipClassHandle, datastore)
    {
    }

    public override DatasetType Type => DatasetType.AttributedRelationshipClass;

    /// <summary>The definition of the attributed relationship class.</summary>
    public new AttributedRelationshipClassDefinition GetDefinition()
    {
      return new AttributedRelationshipClassDefinition(GetDefinitionHandle(), GetDatastoreInternal());
    }
  }

  /// <summary>
  /// The definition of a relationship class: its keys, cardinality and the classes it relates.
  /// </summary>
  public class RelationshipClassDefinition : Definition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RelationshipClassDefinition(IntPtr definitionHandle, Datastore datastore) : base(definitionHandle)
    {
      Datastore = datastore;
    }

    public override DatasetType DatasetType => DatasetType.RelationshipClass;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new RelationshipClassDefinition(Handle, Datastore);
    }

    /// <summary>The key field of the origin table.</summary>
    public string GetOriginKeyField()
    {
      ValidateCall();
      return Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetOriginKeyField(Handle);
    }

    /// <summary>The foreign key field that refers to the origin table.</summary>
    public string GetOriginForeignKeyField()
    {
      ValidateCall();
      return Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetOriginForeignKeyField(Handle);
    }

    /// <summary>The key field of the destination table.</summary>
    public string GetDestinationKeyField()
    {
      ValidateCall();
      return Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetDestinationKeyField(Handle);
    }

    /// <summary>The foreign key field that refers to the destination table.</summary>
    public string GetDestinationForeignKeyField()
    {
      ValidateCall();
      return Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetDestinationForeignKeyField(Handle);
    }

    /// <summary>One to one, one to many or many to many.</summary>
    public RelationshipCardinality GetCardinality()
    {
      ValidateCall();
      return (RelationshipCardinality)Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetCardinality(Handle);
    }

    /// <summary>The names of the origin classes.</summary>
    public string GetOriginClass()
    {
      ValidateCall();
      var names = Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetOriginClasses(Handle);
      return names != null && names.Length > 0 ? names[0] : null;
    }

    /// <summary>The names of the destination classes.</summary>
    public string GetDestinationClass()
    {
      ValidateCall();
      var names = Interop.RelationshipClassDefinition.RelationshipClassDefinition_GetDestinationClasses(Handle);
      return names != null && names.Length > 0 ? names[0] : null;
    }
  }

  /// <summary>
  /// The definition of an attributed relationship class: the relationship keys and the fields of
  /// the relationship rows.
  /// </summary>
  public sealed class AttributedRelationshipClassDefinition : RelationshipClassDefinition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AttributedRelationshipClassDefinition(IntPtr definitionHandle, Datastore datastore) : base(definitionHandle, datastore)
    {
    }

    public override DatasetType DatasetType => DatasetType.AttributedRelationshipClass;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      Interop.IncrementReference(Handle);
      return new AttributedRelationshipClassDefinition(Handle, Datastore);
    }

    /// <summary>The fields of the relationship rows.</summary>
    public System.Collections.Generic.IReadOnlyList<Field> GetFields()
    {
      ValidateCall();
      return GeodatabaseUtil.WrapHandleInFieldObject(Interop.TableDefinition.TableDefinition_GetFields(Handle, IntPtr.Zero));
    }
  }
}
