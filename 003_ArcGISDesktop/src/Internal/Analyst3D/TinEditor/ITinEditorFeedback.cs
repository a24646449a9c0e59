namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
    // Interface that a view model should implement if it uses feedback.
    internal interface ITinEditorFeedback
    {
        // Get or set the feedback object
        TinEditorFeedback Feedback { get; set; }
    }
}
