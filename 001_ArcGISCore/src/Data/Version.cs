using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data;

/// <summary>
/// Represents a version of a branch or traditional-versioned geodatabase.
/// </summary>
/// <remarks>
/// Compared to managing versions in CybeRix, the concepts of the 
/// <see cref="Version"/> class are very similar to that of a row in the Versions 
/// table. One significant difference is that this class treats the root version 
/// (called <c>DEFAULT</c>) as a normal version. In contrast, CybeRix does not 
/// include the root version in the Versions table.
/// </remarks>
public sealed class Version : VersionBase
{
    /// <summary>
    /// Set lazily by ConnectPrivate and owned by this instance; it is disposed together with this
    /// version.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Geodatabase _geodatabase;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;


    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Version(IntPtr versionHandle)
    {
        if (versionHandle == IntPtr.Zero)
        {
            throw new ArgumentNullException(nameof(versionHandle));
        }

        Attach(versionHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // The cached connection is a managed object, so it is disposed only on the explicit
        // dispose path and not from the finalizer.
        if (disposing && _geodatabase != null)
        {
            _geodatabase.Dispose();
        }
        _disposed = true;

        base.Dispose(disposing);
    }

    #region Methods

    /// <summary>
    /// Creates and returns a connection to the geodatabase that contains this 
    /// Version.
    /// </summary>
    /// <returns>The connection to the geodatabase that contains this Version.</returns>
    /// <remarks>The table or dataset instances obtained from this <see cref="Geodatabase"/> 
    /// will support versioning operations. There must be only centralized connection
    /// checked out to the Version at a given time. The caller is responsible for
    /// disposing the returned Geodatabase instance.
    /// </remarks>
    /// <exception cref="UnsupportedFeatureClassException">This feature class
    /// is not in a geodatabase and doesn't support versioning.</exception>
    /// <exception cref="AttributeDomainException">
    /// General attribute domain exception.
    /// </exception>
    /// <exception cref="BadAttributeIndexException">
    /// Attribute index not found.
    /// </exception>
    /// <exception cref="NoAttributeIndexException">
    /// The feature class's workspace has no indexes.
    /// </exception>
    /// <exception cref="GeodatabaseFieldException">
    /// General field related exception.
    /// </exception>
    /// <exception cref="BadSpatialIndexException">
    /// Spatial index is bad.
    /// </exception>
    /// <exception cref="UnsupportedGeodatabaseException">
    /// An operation was attempted on an unsupported type of geodatabase. For example, 
    /// this exception occurs if you call IFeatureWorkspaceManage::AlterDomain on a 
    /// workspace that is not personal geodatabase.
    /// </exception>
    /// <exception cref="AutoGeneratorException">
    /// This exception is used to inform client that AutoGenerator error occurred.
    /// </exception>
    /// <exception cref="DataException">
    /// Data exception on the field.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// A given argument contains an incorrect or incompatible value.
    /// </exception>
    /// <exception cref="LockFailedException">
    /// Lock failed during operation.
    /// </exception>
    /// <exception cref="SchemaLockedException">
    /// This exception is used to inform client that schema is locked during one of schema 
    /// changing operations.
    /// </exception>
    /// <exception cref="DatasetLockedException">
    /// This exception is used to inform client that there is a dataset lock 
    /// placed on the object.
    /// </exception>
    /// <exception cref="FileLockedException">
    /// A file lock was requested for a geodatabase, but the file is already locked 
    /// (e.g., opened by another user).
    /// </exception>
    /// <exception cref="InvalidRelationshipKeyException">
    /// The object key column has invalid values or missing indexes and therefore the 
    /// client can't create or disconnect a relation.
    /// </exception>
    /// <exception cref="ObjectIDException">
    /// An object id exception occurred.
    /// </exception>
    /// <exception cref="LoginFailedException">
    /// This exception is used to inform client that an attempt to log in with a given 
    /// user name and password failed.
    /// </exception>
    /// <exception cref="ServerConnectionException">
    /// This exception is used to inform client that a connection to server could not be 
    /// established or was closed prematurely.
    /// </exception>
    /// <exception cref="ObjectDisconnectedException">
    /// The table was disconnected from the geodatabase when a requested operation 
    /// required the table to be connected to the geodatabase. This exception occurs 
    /// when the user opens a table as object manager (IObjectLoader) and then loads a 
    /// non-spatial object that belongs to a row (for example, when the user loads a 
    /// collection of annotations). Before the user loads another collection of annotation 
    /// objects, he or she will need to flush the process by calling Flush on the object 
    /// loader.
    /// </exception>
    /// <exception cref="NullGeodatabaseException">
    /// No geodatabase is associated with the object.
    /// </exception>
    /// <exception cref="SQLSyntaxException">
    /// This exception is used to inform client that SQL Syntax error has occurred during 
    /// operation.
    /// </exception>
    /// <exception cref="TransactionException">
    /// A generic transaction error occurred, no more details are available.
    /// </exception>
    /// <exception cref="InvalidTableException">
    /// The table object does not support the requested method.
    /// </exception>
    /// <exception cref="GeodatabaseCatalogException">
    /// A general geodatabase catalog related exception occurred.
    /// </exception>
    /// <exception cref="GeodatabaseNameException">
    /// General geodatabase name related exception occurred.
    /// </exception>
    /// <exception cref="UnsupportedGeometryTypeException">
    /// Geometry type is not supported.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    public override Geodatabase Connect()
    {
        ValidateCall();
        try
        {
            // Each call returns a new Geodatabase that the caller must dispose; this instance
            // never tracks it.
            return new Geodatabase(Interop.Geodatabase.Geodatabase_GetVersionedWorkspace(Handle), false);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Unlike Connect, this reuses a single connection for the edit-in-progress checks, which
    /// avoids opening a workspace on every reconcile or post.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Geodatabase ConnectPrivate()
    {
        if (_geodatabase == null)
        {
            _geodatabase = Connect();
        }

        return _geodatabase;
    }

    /// <summary>
    /// Refreshes the version.
    /// </summary>
    /// <remarks>
    /// Use this method after creating a version on a branch-versioned geodatabase 
    /// to `finalize` setup of the version or when altering the access type of 
    /// a read-only version to private or write-enabled. Does nothing on an 
    /// unversioned geodatabase.
    /// </remarks>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public void Refresh()
    {
        ValidateCall();
        try
        {
            Interop.Version.Version_Refresh(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Deletes the version from the geodatabase.
    /// </summary>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public override void Delete()
    {
        ValidateCall();
        try
        {
            Interop.Version.Version_Delete(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Alters the version with the properties in the <paramref name="versionDescription"/>.
    /// </summary>
    /// <param name="versionDescription">
    /// The new properties of the version.
    /// </param>
    /// <exception cref="ArgumentException">
    /// A given argument contains an incorrect or incompatible value.
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Argument out of range.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    /// <exception cref="VersionExistsException">
    /// This exception is thrown if a version by the same name already exists.
    /// </exception>
    public void Alter(VersionDescription versionDescription)
    {
        ValidateCall();
        GeodatabaseUtil.ThrowIfArgumentIsNull(versionDescription, nameof(versionDescription));

        // A null name is turned into an empty string and whitespace is trimmed, so "  " is
        // rejected like null.
        string versionName = versionDescription.Name != null ? versionDescription.Name.Trim() : string.Empty;
        VersionAccessType versionAccessType = versionDescription.AccessType;
        if (versionName.Length < 1)
        {
            throw new System.ArgumentException("The version name cannot be null or an empty string.");
        }
        // Only access type values 0 through 2 pass; any other cast integer is rejected before
        // reaching native code.
        if ((int)versionAccessType < 0 || (int)versionAccessType > 2)
        {
            throw new ArgumentOutOfRangeException(nameof(versionDescription), "The VersionAccessType is invalid.");
        }

        try
        {
            Interop.Version.Version_Alter(Handle, versionName, versionDescription.Description, versionAccessType);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Changes the owner of the version to the named user.
    /// </summary>
    /// <param name="newOwnerName">The new owner of the version.</param>
    /// <remarks>Note that this method only has an effect for branch-versioned geodatabases.
    /// To allow all users to have edit access to the version, use <see cref="Alter"/> and 
    /// specify a <see cref="VersionDescription"/> with an <see cref="VersionAccessType"/> parameter 
    /// value of <c>VersionAccessType.Public</c>.</remarks>
    /// <exception cref="System.InvalidOperationException">Cannot change version owner on a traditional versioned dataset.</exception>
    /// <exception cref="ArgumentException">
    /// A given argument contains an incorrect or incompatible value.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public void ChangeOwner(string newOwnerName)
    {
        ValidateCall();
        // The name is trimmed before the check, so a name that is only whitespace fails, and the
        // trimmed value is what gets sent.
        string ownerName = newOwnerName != null ? newOwnerName.Trim() : string.Empty;
        if (ownerName.Length < 1)
        {
            throw new ArgumentException("The version owner name cannot be null or an empty string");
        }

        try
        {
            Interop.Version.Version_ChangeOwner(Handle, ownerName);
        }
        catch (System.NotImplementedException)
        {
            throw new System.InvalidOperationException("The version owner cannot be changed on a traditional versioned dataset.");
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Gets the parent version from which this version was created. 
    /// </summary>
    /// <remarks>Returns <see langword="null"/> if there is no parent version.</remarks>
    /// <returns>The parent of this version.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public Version GetParent()
    {
        ValidateCall();
        try
        {
            IntPtr parentVersionHande = Interop.Version.Version_GetParent(Handle);
            // The parent handle is zero for a version with no parent, such as the root, and that
            // becomes null.
            return (parentVersionHande == IntPtr.Zero) ? null : new Version(parentVersionHande);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary> 
    /// Gets the child versions (i.e. dependents) of this version.
    /// </summary> 
    /// <returns>The collection of child versions of this version. The collection will be empty 
    /// if this version has no child versions.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public IReadOnlyList<Version> GetChildren()
    {
        ValidateCall();

        IntPtr[] versionHandles;
        try
        {
            versionHandles = Interop.Version.Version_GetChildren(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }

        // A null handle array from native code means no children and is returned as an empty list,
        // not null.
        if (versionHandles == null)
        {
            return new List<Version>(0).AsReadOnly();
        }

        var result = new List<Version>(versionHandles.Length);
        for (int versionIndex = 0; versionIndex < versionHandles.Length; versionIndex++)
        {
            result.Add(new Version(versionHandles[versionIndex]));
        }

        return result.AsReadOnly();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private object RowObjectToConvertedObject(object valueFromNative, FieldType fieldType)
    {
        // Both DBNull and null become null, so callers see one form of a missing value.
        if (valueFromNative == DBNull.Value || valueFromNative == null)
        {
            return null;
        }
        if (fieldType == FieldType.TimestampOffset ||
            fieldType == FieldType.DateOnly ||
            fieldType == FieldType.TimeOnly)
        {
            return GeodatabaseUtil.GetObjectByFieldType(valueFromNative, fieldType);
        }

        if (fieldType == FieldType.Blob)
        {
            // A blob that is not a byte array is treated as missing rather than raising an error.
            return valueFromNative is byte[] bytes ? new System.IO.MemoryStream(bytes) : null;
        }

        object value;
        if (fieldType == FieldType.Geometry)
        {
            // Geometry comes back as a native pointer packed into an Int64. A zero pointer or any
            // other boxed type gives null.
            if (valueFromNative is Int64 val)
            {
                System.IntPtr esriGeomHandle = new System.IntPtr(val);
                if (esriGeomHandle == System.IntPtr.Zero)
                    return null;
                // The temporary Feature wrapper is disposed right after the shape is extracted, so
                // only the shape outlives this call.
                using (var feature = new Feature(esriGeomHandle, (TableDefinition)null))
                    value = feature.GetShapeInternal();
            }
            else
                return null;
        }
        else
            value = valueFromNative;

        return value;
    }

    /// <summary> 
    /// Gets the conflicts between this version and its parent. The result will 
    /// be empty for a traditional-versioned geodatabase.
    /// </summary> 
    /// <returns>
    /// The ordered collection of conflicts between this version and its parent. 
    /// The collection will be empty if this version has no conflicts with its parent.</returns>
    /// <remarks>
    /// Features/rows are included even if their attributes are unchanged but their status
    /// is deleted.
    /// </remarks>
    /// <exception cref="NotSupportedException">
    /// Cannot get the conflicts of a traditional-versioned Version.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public IReadOnlyList<Conflict> GetConflicts()
    {
        ValidateCall();

        string[] datasetNames;
        long[] oids;
        string[] globalIDStrings;
        int[] conflictTypes;
        int[] conflictCategories;
        int[] rowIndexMarkers;
        string[] fieldNames;
        int[] fieldTypes;
        object[] flattenedAncestorValues;
        object[] flattenedChildValues;
        object[] flattenedParentValues;
        try
        {
            Interop.Version.Version_GetConflicts(Handle,
                                                 out datasetNames,
                                                 out oids,
                                                 out globalIDStrings,
                                                 out conflictTypes,
                                                 out conflictCategories,
                                                 out rowIndexMarkers,
                                                 out fieldNames,
                                                 out fieldTypes,
                                                 out flattenedAncestorValues,
                                                 out flattenedChildValues,
                                                 out flattenedParentValues);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
        catch (System.NotImplementedException)
        {
            throw new NotSupportedException(
                "Cannot get the conflicts of a Version from a datastore that is not branch-versioned.");
        }

        return GetConflicts(datasetNames,
                            oids,
                            globalIDStrings,
                            conflictTypes,
                            conflictCategories,
                            rowIndexMarkers,
                            fieldNames,
                            fieldTypes,
                            flattenedAncestorValues,
                            flattenedChildValues,
                            flattenedParentValues);
    }

    /// <summary>
    /// Gets the name of this version.
    /// </summary>
    /// <returns>The name of this version.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public override string GetName()
    {
        ValidateCall();
        try
        {
            return Interop.Version.Version_GetName(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Gets the access type of this version.
    /// </summary>
    /// <returns>An enumeration value indicating the access type of this version.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public VersionAccessType GetAccessType()
    {
        ValidateCall();
        try
        {
            return Interop.Version.Version_GetAccessType(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Gets the description of this version.
    /// </summary>
    /// <returns>The description of this version.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public string GetDescription()
    {
        ValidateCall();
        try
        {
            return Interop.Version.Version_GetDescription(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Gets the created date and time of this version.
    /// </summary>
    /// <returns>The created date and time of this version.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public DateTime GetCreatedDate()
    {
        ValidateCall();
        try
        {
            return (DateTime)Interop.Version.Version_GetCreatedDate(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Gets the modified date and time of this version.
    /// </summary>
    /// <returns>The modified date and time of this version.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public DateTime GetModifiedDate()
    {
        ValidateCall();
        try
        {
            return (DateTime)Interop.Version.Version_GetModifiedDate(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Checks if an editor is the owner of a version.
    /// </summary>
    /// <returns><c>true</c> if an editor is the owner of a version; otherwise <c>false</c>.</returns>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public bool IsOwner()
    {
        ValidateCall();
        try
        {
            return Interop.Version.Version_IsOwner(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Reconciles the edits in this version with the specified target version.
    /// </summary>
    /// <param name="reconcileOptions">
    /// The reconciliation options.
    /// </param>
    /// <returns>
    /// A value indicating whether there were conflicts during reconciliation.
    /// </returns>
    /// <remarks>
    /// <para>
    /// This method, along with the <see cref="Reconcile(ReconcileOptions, PostOptions)"/> method defined by this class, is 
    /// the preferred way to reconcile and post versions. Compared to the <see cref="Reconcile(ReconcileOptions,PartialPostOptions)"/> method, 
    /// the two methods defined by this class solves the following potential issue by default:
    /// </para>
    /// <para>
    /// If locks are acquired by another process on this or the target version, e.g. by table scripts or other running ArcObject-based 
    /// programs, reconciliation/posting will still be carried out, by waiting until the locks are released. This may cause 
    /// a deadlock situation. The <see cref="Reconcile(ReconcileOptions,PartialPostOptions)"/> method does not wait if locks are present. 
    /// It throws an exception.
    /// </para>
    /// <para>
    /// If edits are conflicted, the method automatically aborts. The <see cref="Version.Reconcile(ReconcileOptions,PartialPostOptions)"/> method does not 
    /// abort if edits are conflicted. It carries on posting based on the conflict resoution type specified by 
    /// the <see cref="ReconcileOptions.ConflictResolutionType" />.
    /// </para>
    /// <para>
    /// When calling the <see cref="Reconcile(ReconcileOptions,PartialPostOptions)"/> method, this class defined the above two behaviors 
    /// using the <see cref="ReconcileOptions.ConflictResolutionMethod">ConflictResolutionMethod</see> property. Since this property is ignored 
    /// when calling the two methods defined by this class, these two methods implement the above two behaviors by default.
    /// </para>
    /// </remarks>
    /// <exception cref="InvalidOperationException">
    /// Cannot reconcile while edit operation is in progress.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// <para>reconcileOptions is <see langword="null"/>.</para>
    /// <para>-or- </para>
    /// <para>targetVersionName is <see langword="null"/>, an empty string,<para/>
    /// <para>-or-</para>
    /// <para>an empty source name.</para>
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <para>Favoring this version during reconcile is not supported in multi-branch versioning mode.</para>
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// This version is not in an <see cref="Geodatabase"/> or the source versioned object is not a <see cref="Table"/>.
    /// </exception>
    /// <exception cref="VersionLockedException">
    /// The target version is locked by another editor, thus preventing reconciliation/posting from the edit version.
    /// </exception>
    /// <exception cref="SchemaLockedException">
    /// The target version is schema-locked, thus preventing reconciliation/posting from the edit version.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public ReconcileResult Reconcile(ReconcileOptions reconcileOptions)
    {
        ValidateCall();
        GeodatabaseUtil.ThrowIfArgumentIsNull(reconcileOptions, nameof(reconcileOptions));
        return ReconcilePrivate(reconcileOptions, null);
    }

    /// <summary>
    /// Reconciles and posts the edits in this version with the specified target version.
    /// </summary>
    /// <param name="reconcileOptions">
    /// The reconciliation options.
    /// </param>
    /// <param name="postOptions">
    /// The post options.
    /// </param>
    /// <returns>
    /// A value indicating whether there were conflicts during reconciliation.
    /// </returns>
    /// <remarks>
    /// <para>
    /// This method, along with the <see cref="Reconcile(ReconcileOptions)"/> method defined by this class, is 
    /// the preferred way to reconcile and post versions. Compared to the <see cref="Reconcile(ReconcileOptions,PartialPostOptions)"/> method, 
    /// the two methods defined by this class solves the following potential issue by default:
    /// </para>
    /// <para>
    /// If locks are acquired by another process on this or the target version, e.g. by table scripts or other running ArcObject-based 
    /// programs, reconciliation/posting will still be carried out, by waiting until the locks are released. This may cause 
    /// a deadlock situation. The <see cref="Reconcile(ReconcileOptions,PartialPostOptions)"/> method does not wait if locks are present. 
    /// It throws an exception.
    /// </para>
    /// <para>
    /// If edits are conflicted, the method automatically aborts. The <see cref="Version.Reconcile(ReconcileOptions,PartialPostOptions)"/> method does not 
    /// abort if edits are conflicted. It carries on posting based on the conflict resoution type specified by 
    /// the <see cref="ReconcileOptions.ConflictResolutionType" />.
    /// </para>
    /// <para>
    /// When calling the <see cref="Reconcile(ReconcileOptions,PartialPostOptions)"/> method, this class defined the above two behaviors 
    /// by the <see cref="ReconcileOptions.ConflictResolutionMethod">ConflictResolutionMethod</see> property. Since this property is ignored 
    /// when calling the two methods defined by this class, these two methods implement the above two behaviors by default.
    /// </para>
    /// </remarks>
    /// <exception cref="InvalidOperationException">
    /// Cannot reconcile while edit operation is in progress.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// <para>reconcileOptions is <see langword="null"/>.</para>
    /// <para>-or- </para>
    /// <para>postOptions is null.</para>>
    /// <para>-or- </para>
    /// <para>targetVersionName is null, an empty string,<para/>
    /// <para>-or-</para>
    /// <para>an empty source name.</para>
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <para>Favoring this version during reconcile is not supported in multi-branch versioning mode.</para>
    /// </exception>
    /// <exception cref="VersionLockedException">
    /// The target version is locked by another editor, thus preventing reconciliation/posting from the edit version.
    /// </exception>
    /// <exception cref="SchemaLockedException">
    /// The target version is schema-locked, thus preventing reconciliation/posting from the edit version.
    /// </exception>
    /// <exception cref="NotSupportedException">
    /// <para>A client/server mode geodatabase does not support the reconcile versions operation (e.g., creating two connections to an SDE geodatabse)</para>
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public ReconcileResult Reconcile(ReconcileOptions reconcileOptions, PostOptions postOptions)
    {
        ValidateCall();
        GeodatabaseUtil.ThrowIfArgumentIsNull(reconcileOptions, nameof(reconcileOptions));
        GeodatabaseUtil.ThrowIfArgumentIsNull(postOptions, nameof(postOptions));

        return ReconcilePrivate(reconcileOptions, postOptions);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ReconcileResult ReconcilePrivate(ReconcileOptions reconcileOptions, PostOptions postOptions)
    {
        ValidateCall();
        // Checked before any native reconcile work, so an open edit session fails fast; this also
        // opens the cached connection.
        GeodatabaseUtil.ThrowIfEditingIsInProgress(ConnectPrivate());
        GeodatabaseUtil.ThrowIfReconcileIsNotSupportedInClientServerMode(Handle);
        // This is given the resolution type so favoring the edit version is rejected on
        // multi-branch stores before the native call.
        GeodatabaseUtil.ThrowIfReconcileInFavorOfTargetInMultiBranchVersioning(Handle, reconcileOptions.ConflictResolutionType);

        try
        {
            // A null TargetVersion sends a null name, which leaves the choice of target to the
            // native layer.
            string targetVersionName = reconcileOptions.TargetVersion?.GetName();
            bool abortIfConflicts = reconcileOptions.ConflictResolutionMethod == ConflictResolutionMethod.Abort;
            // The flag is true for FavorEditVersion despite its name, so flipping this comparison
            // reverses which side wins.
            bool favorTargetVersion = reconcileOptions.ConflictResolutionType == ConflictResolutionType.FavorEditVersion;
            bool isConflictDetectionTypeByColumn = reconcileOptions.ConflictDetectionType == ConflictDetectionType.ByColumn;
            bool asynchronous = reconcileOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous;

            IntPtr[] selectionHandles = null;
            // Any non-null PostOptions turns the call into reconcile plus post; null means
            // reconcile only.
            bool partialPost = false;
            if (postOptions != null)
            {
                selectionHandles = GeodatabaseUtil.UnwrapSelectionHandles(postOptions.PartialPostSelections);
                partialPost = true;
            }

            Interop.Version.Version_Reconcile(Handle,
                                              targetVersionName,
                                              abortIfConflicts,
                                              favorTargetVersion,
                                              isConflictDetectionTypeByColumn,
                                              asynchronous,
                                              partialPost,
                                              selectionHandles,
                                              out bool hasConflict);

            return new ReconcileResult(hasConflict);
        }
        catch (InvalidCastException)
        {
            // -2147467262 E_NOINTERFACE
            throw new InvalidOperationException("Cannot perform a partial post using a Selection object from a non-feature service feature class.");
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Posts the edits in this version to the specified target version.
    /// </summary>
    /// <param name="postOptions">
    /// The post options.
    /// </param>
    /// <remarks>
    /// <para>
    /// <c>Post</c> is deprecated in favor of <see cref="Reconcile(ReconcileOptions, PostOptions)" /> in a standalone application or PostInEditOperation (Core) in an Add-in.
    /// </para>
    /// </remarks>
    /// <exception cref="ArgumentNullException">
    /// postOptions is null.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// Favoring this version during reconcile is not supported in multi-branch versioning mode.
    /// </exception>
    /// <exception cref="VersionLockedException">
    /// The target version is locked by someone else; reconcile/post cannot proceed.
    /// </exception>
    /// <exception cref="SchemaLockedException">
    /// The target version is schema-locked; reconcile/post cannot proceed.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// Cannot post while edit operation is in progress.
    /// </exception>
    /// <exception cref="NotSupportedException">
    /// <para>Attempting to reconcile/post from SQL Server Express engine is not supported.</para>
    /// <para>-or-</para>
    /// <para>
    /// Favoring this version during reconcile is not supported in multi-branch versioning mode.
    /// </para>
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    [Obsolete("Post is deprecated at 3.7. Please use Reconcile(ReconcileOptions, PostOptions) to post in a standalone application or PostInEditOperation(PostOptions) to post in an Add-In.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Post(PostOptions postOptions)
    {
        ValidateCall();
        GeodatabaseUtil.ThrowIfArgumentIsNull(postOptions, nameof(postOptions));
        GeodatabaseUtil.ThrowIfEditingIsInProgress(ConnectPrivate());
        GeodatabaseUtil.ThrowIfReconcileIsNotSupportedInClientServerMode(Handle);

        try
        {
            string targetVersionName = postOptions.TargetVersion?.GetName();
            IntPtr[] selectionHandles = GeodatabaseUtil.UnwrapSelectionHandles(postOptions.PartialPostSelections);
            bool asynchronous = postOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous;
            Interop.Version.Version_Post(Handle,
                                         targetVersionName,
                                         selectionHandles,
                                         asynchronous);
        }
        catch (InvalidCastException)
        {
            // -2147467262 E_NOINTERFACE
            throw new InvalidOperationException("Cannot perform a partial post using a Selection object from a non-feature service feature class.");
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Reconciles the edits in this version with the specified target version. Optionally perform
    /// a partial post the version.
    /// </summary>
    /// <remarks>
    /// <para>This method is useful if you want to perform a partial post after reconilating with the target.</para>
    /// </remarks>
    /// <param name="reconcileOptions">
    /// The reconciliation options.
    /// </param>
    /// <param name="partialPostOptions">The partial post options.</param>
    /// <returns>
    /// A value indicating whether there were conflicts during reconciliation.
    /// </returns>
    /// <exception cref="InvalidOperationException">
    /// Cannot reconcile while edit operation is in progress.
    /// </exception>
    /// <exception cref="ArgumentNullException">
    /// <para>reconcileOptions is <see langword="null"/>.</para>
    /// <para>-or- </para>
    /// <para>partialPostOptions is <see langword="null"/>.</para>
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <para>Favoring this version during reconcile is not supported in multi-branch versioning mode.</para>
    /// </exception>
    /// <exception cref="VersionLockedException">
    /// The target version is locked by someone else; reconcile/post cannot proceed.
    /// </exception>
    /// <exception cref="SchemaLockedException">
    /// The target version is schema-locked; reconcile/post cannot proceed.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// Cannot post while edit operation is in progress.
    /// </exception>
    /// <exception cref="NotSupportedException">
    /// <para>Attempting to reconcile/post from SQL Server Express engine is not supported.</para>
    /// <para>-or-</para>
    /// <para>
    /// Favoring this version during reconcile is not supported in multi-branch versioning mode.
    /// </para>
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public ReconcileResult Reconcile(ReconcileOptions reconcileOptions, PartialPostOptions partialPostOptions)
    {
        ValidateCall();
        GeodatabaseUtil.ThrowIfArgumentIsNull(reconcileOptions, nameof(reconcileOptions));
        GeodatabaseUtil.ThrowIfArgumentIsNull(partialPostOptions, nameof(partialPostOptions));
        GeodatabaseUtil.ThrowIfEditingIsInProgress(ConnectPrivate());
        GeodatabaseUtil.ThrowIfReconcileIsNotSupportedInClientServerMode(Handle);
        GeodatabaseUtil.ThrowIfReconcileInFavorOfTargetInMultiBranchVersioning(Handle, reconcileOptions.ConflictResolutionType);

        try
        {
            string targetVersionName = reconcileOptions.TargetVersion?.GetName();
            bool abortIfConflicts = reconcileOptions.ConflictResolutionMethod == ConflictResolutionMethod.Abort;
            bool favorTargetVersion = reconcileOptions.ConflictResolutionType == ConflictResolutionType.FavorEditVersion;
            bool isConflictDetectionTypeByColumn = reconcileOptions.ConflictDetectionType == ConflictDetectionType.ByColumn;
            bool asynchronous = reconcileOptions.ServiceSynchronizationType == ServiceSynchronizationType.Asynchronous;
            IntPtr[] selectionHandles = GeodatabaseUtil.UnwrapSelectionHandles(partialPostOptions.Selections);
            bool isConflictDetectionTypeByColumnForPartialPost = partialPostOptions.ConflictDetectionType == ConflictDetectionType.ByColumn;

            Interop.Version.Version_ReconcileAndPartialPost(Handle,
                                                        targetVersionName,
                                                        abortIfConflicts,
                                                        favorTargetVersion,
                                                        isConflictDetectionTypeByColumn,
                                                        asynchronous,
                                                        selectionHandles,
                                                       isConflictDetectionTypeByColumnForPartialPost,
                                                        out bool hasConflict);

            return new ReconcileResult(hasConflict);
        }
        catch (InvalidCastException)
        {
            // -2147467262 E_NOINTERFACE
            throw new InvalidOperationException("Cannot perform a partial post using a Selection object from a non-feature service feature class.");
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary>
    /// Checks whether this version has any conflits with its parent.
    /// </summary>
    /// <returns><c>true</c> if this version has conflicts with its parent; otherwise <c>false</c>.</returns>
    /// <remarks>Always returns <c>false</c> for a traditional-versioned geodatabase.</remarks>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public bool HasConflicts()
    {
        ValidateCall();
        try
        {
            return Interop.Version.Version_HasConflicts(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    /// <summary> 
    /// Gets the conflcts between this version and its parent, grouped by its root 
    /// replica GlobalIDs. The result will be empty for a traditional-versioned geodatabase.
    /// </summary> 
    /// <returns>
    /// The conflicts, grouped by a GlobalID value of the parent version container.
    /// </returns>
    /// <exception cref="NotSupportedException">
    /// Cannot get the conflicts of a traditional-versioned Version.
    /// </exception>
    /// <exception cref="GeodatabaseGeneralException">
    /// General geodatabase exception. 
    /// </exception>
    /// <exception cref="GeodatabaseVersionException">
    /// General geodatabase version related exception.
    /// </exception>
    public IReadOnlyDictionary<Guid, IReadOnlyList<Conflict>> GetConflictSets()
    {
        ValidateCall();
        try
        {
            // An empty array gives an empty read-only dictionary. A null return is not checked and
            // would throw on Length.
            string[] containerGlobalIds = Interop.Version.Version_GetContainerConflictGlobalIDs(Handle);

            if (containerGlobalIds.Length == 0)
            {
                return new Dictionary<Guid, IReadOnlyList<Conflict>>(0).AsReadOnly();
            }

            var dictionary = new Dictionary<Guid, IReadOnlyList<Conflict>>();
            for (int cgIndex = 0; cgIndex < containerGlobalIds.Length; cgIndex++)
            {
                // An unparsable GlobalID becomes Guid.Empty, so two bad IDs map to the same key
                // and Add will throw on the second one.
                if (!Guid.TryParse(containerGlobalIds[cgIndex], out Guid cg))
                {
                    cg = Guid.Empty;
                }

                Interop.Version.Version_GetContentConflicts(
                    Handle,
                    cg,
                    out string[] datasetNames,
                    out long[] oids,
                    out string[] globalIDStrings,
                    out int[] conflictTypes,
                    out int[] conflictCategories,
                    out int[] rowIndexMarkers,
                    out string[] fieldNames,
                    out int[] fieldTypes,
                    out object[] flattenedAncestorValues,
                    out object[] flattenedChildValues,
                    out object[] flattenedParentValues);

                var result = GetConflicts(datasetNames,
                                          oids,
                                          globalIDStrings,
                                          conflictTypes,
                                          conflictCategories,
                                          rowIndexMarkers,
                                          fieldNames,
                                          fieldTypes,
                                          flattenedAncestorValues,
                                          flattenedChildValues,
                                          flattenedParentValues);
                dictionary.Add(cg, result);
            }

            return dictionary;
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<Conflict> GetConflicts(string[] datasetNames,
                                                long[] oids,
                                                string[] globalIDStrings,
                                                int[] conflictTypes,
                                                int[] conflictCategories,
                                                int[] rowIndexMarkers,
                                                string[] fieldNames,
                                                int[] fieldTypes,
                                                object[] flattenedAncestorValues,
                                                object[] flattenedChildValues,
                                                object[] flattenedParentValues)
    {
        // If any required array is null, the whole result is empty. globalIDStrings is not in this
        // check.
        if (datasetNames == null ||
            oids == null ||
            conflictTypes == null ||
            conflictCategories == null ||
            rowIndexMarkers == null ||
            fieldNames == null ||
            fieldTypes == null ||
            flattenedAncestorValues == null ||
            flattenedChildValues == null ||
            flattenedParentValues == null)
        {
            return new List<Conflict>(0).AsReadOnly();
        }

        // There is one conflict per dataset-name entry, and all per-conflict arrays must be at
        // least this long.
        int conflictCount = datasetNames.Length;
        int totalFieldValueCount = flattenedAncestorValues.Length;
        var result = new List<Conflict>(conflictCount);

        for (int dnIndex = 0; dnIndex < conflictCount; dnIndex++)
        {
            if (!Guid.TryParse(globalIDStrings[dnIndex], out Guid globalID))
            {
                globalID = Guid.Empty;
            }

            var conflictType = (ConflictType)conflictTypes[dnIndex];
            int startFieldIndex = rowIndexMarkers[dnIndex];
            // rowIndexMarkers holds each conflict's start offset into the flattened field arrays;
            // the last conflict ends at the array length. Example: markers [0,3,5] with 8 values
            // give ranges 0–2, 3–4 and 5–7.
            int endFieldIndex = (dnIndex == (conflictCount - 1)) ? totalFieldValueCount : rowIndexMarkers[dnIndex + 1];
            int fieldCount = endFieldIndex - startFieldIndex;
            var ancestorValues = new List<FieldValue>(fieldCount);
            // A DeleteUpdate conflict has no child values and an UpdateDelete conflict has no
            // parent values, so those lists stay empty while the ancestor list is always filled.
            var childValues = (conflictType == ConflictType.DeleteUpdate) ?
                new List<FieldValue>(0) : new List<FieldValue>(fieldCount);
            var parentValues = (conflictType == ConflictType.UpdateDelete) ?
                new List<FieldValue>(0) : new List<FieldValue>(fieldCount);
            for (int fieldIndex = startFieldIndex; fieldIndex < endFieldIndex; fieldIndex++)
            {
                var fieldType = (FieldType)fieldTypes[fieldIndex];
                ancestorValues.Add(new FieldValue(fieldNames[fieldIndex],
                                                 fieldType,
                                                 RowObjectToConvertedObject(flattenedAncestorValues[fieldIndex], fieldType)));
                if (conflictType != ConflictType.DeleteUpdate)
                {
                    childValues.Add(new FieldValue(fieldNames[fieldIndex],
                                                  fieldType,
                                                  RowObjectToConvertedObject(flattenedChildValues[fieldIndex], fieldType)));
                }
                if (conflictType != ConflictType.UpdateDelete)
                {
                    parentValues.Add(new FieldValue(fieldNames[fieldIndex],
                                                  fieldType,
                                                  RowObjectToConvertedObject(flattenedParentValues[fieldIndex], fieldType)));
                }
            }

            // The conflicts keep the native order because each one is appended in the order it was
            // read.
            result.Add(new Conflict(datasetNames[dnIndex],
                                    oids[dnIndex],
                                    globalID,
                                    conflictType,
                                    (ConflictCategory)conflictCategories[dnIndex],
                                    ancestorValues.AsReadOnly(),
                                    childValues?.AsReadOnly(),
                                    parentValues?.AsReadOnly()));
        }

        return result.AsReadOnly();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Guid GetVersionGuid()
    {
        ValidateCall();
        try
        {
            return Interop.Version.Version_GetVersionGuid(Handle);
        }
        catch (System.Runtime.InteropServices.COMException exc)
        {
            throw GeodatabaseExceptionUtil.TranslateException(exc);
        }
    }

    #endregion Methods
}
