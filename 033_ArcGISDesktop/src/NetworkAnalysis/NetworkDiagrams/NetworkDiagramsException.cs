/*
 * Declares five sealed, serializable exception types, each deriving from NetworkDiagramsException
 * and passing its message straight to the base constructor. They differ only in type, so callers
 * can catch a specific failure by its class, such as no active map or a module that failed to
 * initialize.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  using System;

  [Serializable]
  internal sealed class NoDiagramLayerException : NetworkDiagramsException
  {
    internal NoDiagramLayerException(string p)
      : base(p)
    {
    }
  }

  [Serializable]
  internal sealed class NoSelectedDiagramLayerException : NetworkDiagramsException
  {
    internal NoSelectedDiagramLayerException(string p)
      : base(p)
    {
    }
  }

  [Serializable]
  internal sealed class NoActiveNetworkException : NetworkDiagramsException
  {
    internal NoActiveNetworkException(string p)
      : base(p)
    {
    }
  }

  [Serializable]
  internal sealed class NoActiveMapException : NetworkDiagramsException
  {
    internal NoActiveMapException(string p)
      : base(p)
    {
    }
  }

  [Serializable]
  internal sealed class ModuleFailedToInitializeException : NetworkDiagramsException
  {
    internal ModuleFailedToInitializeException(string p)
      : base(p)
    {
    }
  }
}
