namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{    
    using System;
    using System.Windows.Input;
    using ArcGIS.Core.Geometry;
    using ArcGIS.Core.Internal.CIM;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Internal.Mapping.Controls;
    using ArcGIS.Desktop.Mapping;
    using InternalSelectionType = ArcGIS.Desktop.Internal.Mapping.SelectionType;

    /// <summary>
    /// Carries the sketch type and the graphical-selection flag back to the callback when a
    /// container selection finishes.
    /// </summary>
    internal class ContainerSelectionFeedbackCompleteEventArgs : EventArgs
    {
        public SketchGeometryType SelectionType { get; set; }
        public bool GraphicalSelection { get; set; }
    }

    /// <summary>
    /// Map feedback that puts the viewer into a standard selection state with the given sketch type
    /// while it is active. Mouse-down and key-down do nothing here.
    /// </summary>
    internal class ContainerSelectionFeedback : IViewerFeedback
    {
        /// <summary>
        /// Set once by the constructor and never checked for null; Activate and Deactivate both
        /// rely on it.
        /// </summary>
        private Desktop.Internal.Mapping.View _viewer;
        /// <summary>
        /// Stored for the caller's completion handling; nothing in this class calls it.
        /// </summary>
        private Action<ContainerSelectionFeedbackCompleteEventArgs> _callback;
        private SketchGeometryType _selectionType;
        private bool _graphicalSelection;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerSelectionFeedback"/> class.
        /// </summary>
        /// <param name="viewer">The viewer.</param>
        /// <param name="selType">Type of the selection.</param>
        /// <param name="graphicalSelection"> specifies whether to return only grahpical selected features or all features within a polygon</param>
        /// <param name="callback">The callback.</param>

        public ContainerSelectionFeedback(
            Desktop.Internal.Mapping.View viewer,
            SketchGeometryType selType,
            bool graphicalSelection,
            Action<ContainerSelectionFeedbackCompleteEventArgs> callback)
        {
            _viewer = viewer;
            _callback = callback;
            _selectionType = selType;
            _graphicalSelection = graphicalSelection;
        }

        #region IViewerFeedback Implementation

        /// <summary>
        /// Processes the mouse down.
        /// </summary>
        /// <param name="e">The <see cref="ArcGIS.Desktop.Internal.Mapping.Controls.ViewerMouseButtonEventArgs"/> instance containing the event data.</param>
        public void OnMouseDown(ViewerMouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Called on key down.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="lParam">Additional parameters (unused).</param>
        public void OnKeyDown(char key, IntPtr lParam)
        {
        }

        /// <summary>
        /// Gets the active cursor.
        /// </summary>
        /// <value>
        /// The active cursor.
        /// </value>
        public Cursor Cursor { get; set; }

        /// <summary>
        /// Deactivates this feedback.
        /// </summary>
        public void Deactivate()
        {
            (_viewer as Desktop.Internal.Mapping.MapViewInternal)?.EndSelectionState();
        }

        /// <summary>
        /// Activates this feedback.
        /// </summary>
        public void Activate()
        {
            // The empty string is passed as the last argument to the selection state. Pair every
            // Activate with a Deactivate so the viewer does not remain in selection state.
            (_viewer as Desktop.Internal.Mapping.MapViewInternal)?.StartSelectionState(InternalSelectionType.Standard, _selectionType, "");
        }

        #endregion IViewerFeedback Implementation
    }
}
