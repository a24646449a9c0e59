/*
 * Holds state for a stereo model colorizer view model: a fixed left-side flag, an applying-updates
 * flag, and an async callback.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal partial class ImageColorizerViewModel : ViewModelBase, IStereoModelColorizerHelper
  {
    private readonly bool _isLeft;
    private bool _isApplyingUpdates = false;
    /// <summary>
    /// Takes a bool and returns an awaitable Task.
    /// </summary>
    private Func<bool, Task> _applyUpdatedColorizerCallbackAsync;
  }
}
