namespace ArcGIS.Core.CIM {
    /// <summary>
    /// The error type of a visual review result. The numbers are those of the visual review error types
    /// (missing feature 0 to custom error 7) that the reviewer casts these to and from.
    /// </summary>
    public enum CIMVisualResultType {
        Add = 0,
        AddFeature = 1,
        ChangeSubtypeTo = 2,
        Delete = 3,
        Move = 4,
        ReshapeArea = 5,
        ReshapeLine = 6,
        CustomError = 7,
    }
}
