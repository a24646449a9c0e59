/*
 * Marks an object that carries an IProgressData, which can be read or replaced.
 */
using System;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProgressItem
  {
    IProgressData Progress { get; set; }
  }
}
