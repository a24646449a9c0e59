/*
 * Managed counterpart of the native connection interface that adds a portal path and returns an
 * awaitable Connect.
 */
using System;
using System.Threading.Tasks;

namespace ServiceContracts
{
  internal interface IWorkflowConnectionService
  {
    Task Connect(string path, string portalpath, bool bIsOffline = false);

    void Disconnect();

    Object[,] GetLOIFCNameType();

    System.IntPtr GetGeodatabase();
  }
}
