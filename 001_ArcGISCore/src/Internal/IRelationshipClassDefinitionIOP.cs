/*
 * Reads the schema of a native relationship class definition through its handle: key and foreign
 * key fields on each side, cardinality, flags, participating class names, split policy, path
 * labels and message direction. Two calls also take a workspace handle and return origin and
 * destination class handles through out parameters, together with subtype rules or dataset types.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("C5C5FB69-3A9C-47C3-BA38-3B36805E476D")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface IRelationshipClassDefinitionIOP
  {
    string RelationshipClassDefinition_GetOriginKeyField(IntPtr relationshipClassDefinitionHandle);
    string RelationshipClassDefinition_GetOriginForeignKeyField(IntPtr relationshipClassDefinitionHandle);
    string RelationshipClassDefinition_GetDestinationKeyField(IntPtr relationshipClassDefinitionHandle);
    string RelationshipClassDefinition_GetDestinationForeignKeyField(IntPtr relationshipClassDefinitionHandle);
    /// <summary>
    /// Cardinality arrives as a raw int rather than an enumeration, so a caller has to map it to
    /// its own type.
    /// </summary>
    int RelationshipClassDefinition_GetCardinality(IntPtr relationshipClassDefinitionHandle);
    bool RelationshipClassDefinition_IsComposite(IntPtr relationshipClassDefinitionHandle);
    bool RelationshipClassDefinition_IsAttributed(IntPtr relationshipClassDefinitionHandle);
    bool RelationshipClassDefinition_IsAttachmentRelationship(IntPtr relationshipClassDefinitionHandle);
    string[] RelationshipClassDefinition_GetOriginClasses(IntPtr relationshipClassDefinitionHandle);
    string[] RelationshipClassDefinition_GetDestinationClasses(IntPtr relationshipClassDefinitionHandle);
    ArcGIS.Core.Data.RelationshipSplitPolicy RelationshipClassDefinition_GetRelationshipSplitPolicy(IntPtr relationshipClassDefinitionHandle);
    /// <summary>
    /// Returns the rules of both sides in one call. For origin and destination alike it gives a
    /// class handle, a class name and three int arrays: subtype codes, minimum cardinalities and
    /// maximum cardinalities.
    /// </summary>
    void RelationshipClassDefinition_GetRules(IntPtr relationshipClassDefinitionHandle, IntPtr workspaceHandle,
      out IntPtr originClassHandle, out string originClassName, out int[] originSubtypeCodes,
      out int[] originMinimumCardinalities, out int[] originMaximumCardinalities,
      out IntPtr destClassHandle, out string destClassName, out int[] destSubtypeCodes,
      out int[] destMinimumCardinalities, out int[] destMaximumCardinalities);
    string RelationshipClassDefinition_GetForwardPathLabel(IntPtr relationshipClassDefinitionHandle);
    string RelationshipClassDefinition_GetBackwardPathLabel(IntPtr relationshipClassDefinitionHandle);
    ArcGIS.Core.Data.RelationshipMessageDirection RelationshipClassDefinition_GetMessageDirection(IntPtr relationshipClassDefinitionHandle);
    /// <summary>
    /// Pairs each returned class handle with its DatasetType, so the caller can tell which kind of
    /// dataset each handle refers to.
    /// </summary>
    void RelationshipClassDefinition_GetOriginAndDestinationClassDefinitions(IntPtr relationshipClassDefinitionHandle,
      IntPtr workspaceHandle, out IntPtr originClassHandle, out ArcGIS.Core.Data.DatasetType originDatasetType,
      out IntPtr destClassHandle, out ArcGIS.Core.Data.DatasetType destDatasetType);
  }
}
