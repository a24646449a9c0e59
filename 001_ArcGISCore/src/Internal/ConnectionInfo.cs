using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Connection Information structure.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct ConnectionInfo
  {        
    /// <summary>
    /// database.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String database;

    /// <summary>
    /// user.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String user;

    /// <summary>
    /// [not used in nativeviewer].
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String password;

    /// <summary>
    /// project instance.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String projectInstance;
                                                   
    /// <summary>
    /// instance.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String instance;
                                                  
    /// <summary>
    /// version.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String version;

    /// <summary>
    /// branch.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public String branch;
                                                   
    /// <summary>
    /// 7 (DBMS_NOT_SET) - initial dbms (unknown), used when database is .mdb or .gdb; 0 (DBMS_ORACLE) - Oracle;
    /// 1 (DBMS_ACCESS) - Access, .mdb;<br />
    /// 2 (DBMS_INFORMIX) - Informix;
    /// 3 (DBMS_SQLSERVER) - Sql server;
    /// 4 (DBMS_POSTGRESQL) - Postgres;
    /// </summary>
    public Int32 dbms;
    
    /// <summary>
    /// Authentication Mode type (DBMS_OSA or DBMS_DBA).
    /// </summary>
    public Int32 authenticationMode;

    /// <summary>
    /// flag to determine if database is geodatabase.
    /// </summary>
    public Boolean isGeodatabase;    
  }
}
