namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
    /// <summary>
    /// TinEditorOverlayModel derived classes will provide UI views and view model objects
    /// with information to display in the TIN editor Information and History overlay panes.
    /// </summary>
    public interface ITinEditorOverlayModel
    {
        /// <summary>
        /// This is declared directly rather than through IDisposable, so using statements cannot
        /// dispose this interface type and callers must call Dispose themselves.
        /// </summary>
        void Dispose();

        // The pane title when opened
        string OpenedTitle { get; }

        // The pane title when closed
        string ClosedTitle { get; }

        // Derived classes will populate the pane view's view model with information appropriate
        // to the view.
        void OnShowInformation();
    }
}
