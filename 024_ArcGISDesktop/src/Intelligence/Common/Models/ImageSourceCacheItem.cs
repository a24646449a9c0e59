/*
 * Holds a default and a highlighted WPF image with an average CIM color.
 */
using System.Windows.Media;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Intelligence.Common.Models;

/// <summary>
/// As a record struct, instances compare equal when all three members are equal.
/// </summary>
internal record struct ImageSourceCacheItem(
    ImageSource DefaultImageSource,
    ImageSource HighlightedImageSource,
    CIMColor AverageColor);
