using System;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// Interface to an command to be used on the Map control flyout
  /// </summary>
  public interface IOverflowCommand : IDisposable
  {
    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    string Name { get; }
    /// <summary>
    /// Gets the small icon for the command.
    /// </summary>
    object SmallIcon { get; }
    /// <summary>
    /// Gets the relay command.
    /// </summary>
    /// <value>
    /// The click command.
    /// </value>
    RelayCommand ClickCommand { get;}
  }

}
