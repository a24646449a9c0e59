using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// A raster index of the indices registry: its name, description, image and category, the band
    /// arithmetic method that computes it, the bands it takes and whether a dataset with a given
    /// band count can have it.
    /// </summary>
    internal class RasterIndexInfo
    {
        public RasterIndexInfo(string name, string description, string imageName, string category,
            esriBandArithmeticMethod method, string[] bandNames, Func<long, bool> isApplicable)
        {
            Name = name;
            Description = description;
            ImageName = imageName;
            Category = category;
            Method = method;
            BandNames = bandNames;
            IsApplicable = isApplicable;
        }

        public string Name { get; }

        public string Description { get; }

        public string ImageName { get; }

        public string Category { get; }

        public esriBandArithmeticMethod Method { get; }

        public string[] BandNames { get; }

        public Func<long, bool> IsApplicable { get; }
    }
}
