using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A workspace connection's AuthenticationMode, which the module's refresh reads: DBMS when its
  /// connection string names AUTHENTICATION_MODE=DBMS, OSA otherwise.
  /// </summary>
  internal static class WorkspaceConnectionAuthentication
  {
    extension(CIMWorkspaceConnection connection)
    {
      public AuthenticationMode AuthenticationMode
      {
        get
        {
          foreach (var part in (connection.WorkspaceConnectionString ?? string.Empty).Split(';'))
          {
            var pair = part.Split('=', 2);
            if (pair.Length == 2 && pair[0].Trim().Equals("AUTHENTICATION_MODE", StringComparison.OrdinalIgnoreCase))
              return pair[1].Trim().Equals("DBMS", StringComparison.OrdinalIgnoreCase) ? AuthenticationMode.DBMS : AuthenticationMode.OSA;
          }
          return AuthenticationMode.OSA;
        }
      }
    }
  }
}
