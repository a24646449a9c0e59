using System.Collections.Generic;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// One criterion's transformation in a compared model: exactly one of the three is set, by the
    /// transformation's kind (unique values, ranges or a continuous function).
    /// </summary>
    public class CompareTransformInfo
    {
        public CompareUniqueTransformInfo UniqueXFM { get; set; }
        public CompareRangeTransformInfo RangeXFM { get; set; }
        public CompareContinuousTransformInfo ContinuousXFM { get; set; }
    }

    /// <summary>
    /// A unique values transformation: the class values (or the categories of a string field) with the
    /// suitability given to each, index by index.
    /// </summary>
    public class CompareUniqueTransformInfo
    {
        public List<int> Classes { get; set; }
        public List<string> Categories { get; set; }
        public List<int> Suitabilities { get; set; }
        public bool UsingStringField { get; set; }
        public string FieldName { get; set; }
    }

    /// <summary>
    /// A range transformation: each class's from and to values with its suitability, index by index.
    /// </summary>
    public class CompareRangeTransformInfo
    {
        public List<int> Classes { get; set; }
        public List<double> FromValues { get; set; }
        public List<double> ToValues { get; set; }
        public List<int> Suitabilities { get; set; }
        public bool UsingStringField { get; set; }
        public string FieldName { get; set; }
    }

    /// <summary>
    /// A continuous transformation: the curve's id (SuitabilityParameters.XForm), whether it is inverted,
    /// and its parameters' names with their values, index by index.
    /// </summary>
    public class CompareContinuousTransformInfo
    {
        public int Function { get; set; }
        public bool InvertFunction { get; set; }
        public List<string> TransformParams { get; set; }
        public List<double> TransformValues { get; set; }
    }
}
