/*
 * Defines the interop structs that the native interfaces exchange, a split-execution enum, and
 * IServices, which groups four service interfaces behind one object. Each struct uses sequential
 * layout, so field order, field widths and MarshalAs settings must mirror the native definitions,
 * because one moved or resized field shifts every later offset.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  internal interface IServices
  {
    IWorkflowConnectionService ConnectionService { get; }

    IConfigurationService ConfigService { get; }

    IWorkflowExecutionService ExecutionService { get; }

    IJobService JobService { get; }
  }

  /// <summary>
  /// GetJobInfo and GetJobInfoByJobID2 fill this struct in place, keyed by the int id and the
  /// string id2 respectively, and OnWorkflowUpdated receives it alongside the current-step array.
  /// </summary>
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct JobInfoStruct
  {
    public int id;
    [MarshalAs(UnmanagedType.BStr)]
    public string id2;
    public int parentJobID;
    [MarshalAs(UnmanagedType.BStr)]
    public string parentJobID2;
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.BStr)]
    public string description;
    [MarshalAs(UnmanagedType.BStr)]
    public string createdBy;
    [MarshalAs(UnmanagedType.BStr)]
    public string ownedBy;
    [MarshalAs(UnmanagedType.BStr)]
    public string assignedTo;
    public int assignedType;
    public int jobTypeID;
    [MarshalAs(UnmanagedType.BStr)]
    public string jobTypeName;
    public int priority;
    [MarshalAs(UnmanagedType.BStr)]
    public string status;
    public double percentageComplete;
    [MarshalAs(UnmanagedType.BStr)]
    public string dataWorkspaceId;
    /// <summary>
    /// versionExists and aoiDefined have no MarshalAs, so as struct fields they marshal as 4-byte
    /// Win32 BOOLs, not VARIANT_BOOLs.
    /// </summary>
    public bool versionExists;
    [MarshalAs(UnmanagedType.BStr)]
    public string versionName;
    [MarshalAs(UnmanagedType.BStr)]
    public string parentVersion;
    /// <summary>
    /// Dates cross as plain doubles with no conversion here, so the caller must turn them into date
    /// values.
    /// </summary>
    public double createdDate;
    public double startDate;
    public double startedDate;
    public double dueDate;
    public double endDate;
    public int pendingDays;
    [MarshalAs(UnmanagedType.BStr)]
    public string notes;
    public bool aoiDefined;
    public int stage;
    [MarshalAs(UnmanagedType.BStr)]
    public string unavailableBy;
    [MarshalAs(UnmanagedType.BStr)]
    public string onlineRepositoryUID;
  }

  /// <summary>
  /// Holds the full stored-query record for GetJobQuery, CreateJobQuery and UpdateJobQuery, while
  /// JobQueryStruct keeps only the field, table, order and where strings that
  /// ExecuteJobQueryByQueryDef uses.
  /// </summary>
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct JobQueryDetailsStruct
  {
    public int queryID;
    [MarshalAs(UnmanagedType.BStr)]
    public string queryName;
    [MarshalAs(UnmanagedType.BStr)]
    public string fieldNames;
    [MarshalAs(UnmanagedType.BStr)]
    public string fieldDescriptions;
    [MarshalAs(UnmanagedType.BStr)]
    public string orderBy;
    [MarshalAs(UnmanagedType.BStr)]
    public string tables;
    [MarshalAs(UnmanagedType.BStr)]
    public string whereClause;
    [MarshalAs(UnmanagedType.BStr)]
    public string sysWhereClause;
    public int editMode;
  }

  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct JobQueryStruct
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string fieldNames;
    [MarshalAs(UnmanagedType.BStr)]
    public string fieldDescriptions;
    [MarshalAs(UnmanagedType.BStr)]
    public string orderBy;
    [MarshalAs(UnmanagedType.BStr)]
    public string tables;
    [MarshalAs(UnmanagedType.BStr)]
    public string whereClause;
  }

  /// <summary>
  /// Writable subset of JobInfoStruct that UpdateJob takes inbound only, and because status,
  /// progress, creation and end dates are absent, they cannot be changed through it.
  /// </summary>
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct JobUpdateStruct
  {
    public int id;
    [MarshalAs(UnmanagedType.BStr)]
    public string id2;
    public int parentJobID;
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.BStr)]
    public string description;
    [MarshalAs(UnmanagedType.BStr)]
    public string ownedBy;
    [MarshalAs(UnmanagedType.BStr)]
    public string assignedTo;
    public int assignedType;
    public int priority;
    [MarshalAs(UnmanagedType.BStr)]
    public string dataWorkspaceId;
    [MarshalAs(UnmanagedType.BStr)]
    public string versionName;
    [MarshalAs(UnmanagedType.BStr)]
    public string parentVersion;
    public double startDate;
    public double dueDate;
  }

  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct UserStruct
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string userName;
    [MarshalAs(UnmanagedType.BStr)]
    public string fullName;
    [MarshalAs(UnmanagedType.BStr)]
    public string firstName;
    [MarshalAs(UnmanagedType.BStr)]
    public string lastName;
    [MarshalAs(UnmanagedType.BStr)]
    public string email;
    [MarshalAs(UnmanagedType.BStr)]
    public string address;
    [MarshalAs(UnmanagedType.BStr)]
    public string zipCode;
    [MarshalAs(UnmanagedType.BStr)]
    public string roomNumber;
    [MarshalAs(UnmanagedType.BStr)]
    public string phoneNumber;
    [MarshalAs(UnmanagedType.BStr)]
    public string faxNumber;
    public bool isAdministrator;
    public string[] groups;
    public string[] privileges;
  }

  /// <summary>
  /// Backed by int, so it crosses as a 4-byte value, and because the native side reads the numbers
  /// 0 to 3 inside WorkflowExecutionInfo, they must not be renumbered.
  /// </summary>
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal enum jobSplitExecutionMode
  {
    NotSupported = 0,
    Manual = 1,
    Auto = 2,
    AutoNoPause = 3
  }

  /// <summary>
  /// Filled by the step-execution calls through an [In][Out] ref. returnCode is a 64-bit long, and
  /// both flags are 2-byte VARIANT_BOOLs, because without the attribute they would marshal as
  /// 4-byte BOOLs and shift errorCode and every later offset.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal struct WorkflowExecutionInfo
  {
    public long returnCode;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool hasReturnCode;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool threwError;
    public int errorCode;
    [MarshalAs(UnmanagedType.BStr)]
    public string errorDescription;
    public jobSplitExecutionMode SplitExecutionMode;
  }
}
