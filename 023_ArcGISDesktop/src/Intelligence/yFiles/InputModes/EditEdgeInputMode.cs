/*
 * Sets up a yFiles graph editor input mode for a link chart where only edges, bends and edge
 * labels can be worked on. Initialize narrows which item types can be selected, deleted, moved or
 * label-edited. It allows new edges and bends but blocks node creation, duplication, pasting,
 * grouping and clipboard use. It also attaches handlers for right clicks, tooltips, label adding
 * and hover changes, which the finalizer detaches again.
 */
namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
    using System.Windows.Input;
    using static ArcGIS.Desktop.Intelligence.Services.LinkChartService;
    using yWorks.Controls.Input;
    using yWorks.Graph;

    internal class EditEdgeInputMode : IntelGraphEditorInputModeBase
    {
        public EditEdgeInputMode(string linkChartUri)
            : base(linkChartUri)
        {
        }

        /// <summary>
        /// Detaches the same handlers that Initialize attaches, so the shared yFilesService
        /// handlers are not kept subscribed to this mode.
        /// </summary>
        ~EditEdgeInputMode()
        {
            ClickInputMode.RightClicked -= HandleClickInputModeOnClicked;
            ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
            QueryItemToolTip -= ModeOnQueryItemToolTip;
            LabelAdding -= yFilesService.HandleOnAddingLabel;
            ItemHoverInputMode.HoveredItemChanged -= yFilesService.HandleOnHoveredItemChanged;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Bends, edges and edge labels are the only types that can be deleted, selected or
            // clicked, so nodes stay fixed while edges are edited.
            DeletableItems = GraphItemTypes.Bend | GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;
            SelectableItems = GraphItemTypes.Bend | GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;
            ClickableItems = GraphItemTypes.Bend | GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;
            ClickSelectableItems = GraphItemTypes.Bend | GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;
            // Only bends can be dragged and show handles, so an edge's route is reshaped by moving
            // its bends.
            MovableItems = GraphItemTypes.Bend;
            ShowHandleItems = GraphItemTypes.Bend;
            LabelEditableItems = GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;

            AllowCreateEdge = true;
            AllowCreateBend = true;
            // This blocks create nodes in editmode
            AllowCreateNode = false;

            AllowDuplicate = false;
            AllowPaste = false;
            AllowGroupingOperations = false;
            AllowClipboardOperations = false;
            AllowAddLabel = true;
            AllowEditLabel = true;

            MarqueeSelectableItems = GraphItemTypes.None;
            // Each handler is removed before it is added, so running Initialize again leaves a
            // single subscription rather than two.
            ClickInputMode.RightClicked -= HandleClickInputModeOnClicked;
            ClickInputMode.RightClicked += HandleClickInputModeOnClicked;
            ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
            ClickInputMode.RightDoubleClicked += HandleClickInputModeOnClicked;

            ContextMenuInputMode.Enabled = false;
            QueryItemToolTip -= ModeOnQueryItemToolTip;
            QueryItemToolTip += ModeOnQueryItemToolTip;
            LabelAdding -= yFilesService.HandleOnAddingLabel;
            LabelAdding += yFilesService.HandleOnAddingLabel;
            yFilesService.SetCreateEdgeInputModeHitTestables(this);

            // The cross cursor shows where a new edge may validly begin or end.
            CreateEdgeInputMode.ValidBeginCursor = Cursors.Cross;
            CreateEdgeInputMode.ValidEndCursor = Cursors.Cross;
            MarqueeSelectionInputMode.Enabled = false;

            ItemHoverInputMode.Enabled = true;
            // Hover covers nodes as well as edges, although nodes cannot be selected in this mode.
            ItemHoverInputMode.HoverItems = GraphItemTypes.Node | GraphItemTypes.Edge;
            ItemHoverInputMode.DiscardInvalidItems = false;

            ItemHoverInputMode.HoveredItemChanged -= yFilesService.HandleOnHoveredItemChanged;
            ItemHoverInputMode.HoveredItemChanged += yFilesService.HandleOnHoveredItemChanged;
        }
    }
}
