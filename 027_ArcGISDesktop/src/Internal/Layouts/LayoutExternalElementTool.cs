/*
 * A layout sketch tool that relays activation, sketch lifecycle and keyboard and mouse input to an
 * injected IExternalToolSync listener. Activating it saves the view's snap setting and applies
 * UseSnapping, and deactivating it restores that setting. On activation the listener is told first
 * and a sketch is then started. A finished sketch arrives as an XML string, is turned into
 * geometry on the queued task and handed to the listener. For input events the listener sees each
 * event first, and if it newly marks the event handled, its matching Handle...Async method runs in
 * place of the base handling.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

using System.Threading.Tasks;
using System.Windows.Input;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts
{
	/// <summary>
	/// Layout sketch tool that forwards its sketch and input events to an external listener
	/// </summary>
	public sealed class LayoutExternalElementTool : NewElementToolBase, IExternalLayoutTool, IExternalTool
	{
		#region Fields
		/// <summary>
		/// Receives every forwarded event; set once in the constructor.
		/// </summary>
		private readonly IExternalToolSync _listener;
		/// <summary>
		/// The view's snap state captured at activation. If no view exists then, it keeps its
		/// earlier value, and that value is what deactivation restores.
		/// </summary>
		private bool _prevSnapEnabled;
		/// <summary>
		/// Number of sides used for regular polygon sketches; 6 until the ribbon changes it.
		/// </summary>
		private int _sketchNumberOfSides = 6;
		/// <summary>
		/// Snap state pushed onto the view while this tool is active.
		/// </summary>
		private bool _useSnapping = true;
		#endregion Fields

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LayoutExternalElementTool "/> class.
		/// </summary>
		public LayoutExternalElementTool(IExternalToolSync listener) : base(SketchGeometryType.Rectangle, ServiceContracts.LayoutElementType.None, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", null)
		{
			_listener = listener;
		}
		#endregion Constructor

		#region Region Base Overrides

		protected override Task OnActivateAsync(bool active)
		{
			// Set before the view is touched so that the UseSnapping setter sees the current
			// active state.
			SetIsActive(active);
			var view = ActiveElementViewInternal;
			if (view != null)
			{
				if (active)
				{
					_prevSnapEnabled = view.SnapEnabled;
					view.SnapEnabled = _useSnapping;
				}
				else
				{
					// Restores whichever view is active now, which may not be the view that was
					// active at activation.
					view.SnapEnabled = _prevSnapEnabled;
				}
			}

			return base.OnActivateAsync(active);
		}

		#endregion

		#region Properties

		#region Active View and container

		/// <summary>
		/// The layout view associated with the current context
		/// Can be null
		/// </summary>
		public Mapping.View ActiveElementViewInternal => ArcGIS.Desktop.Layouts.LayoutsModule.ActiveElementView;
		/// <summary>
		/// The element container for the active view
		/// </summary>
		public IElementContainer ActiveElementContainer => ArcGIS.Desktop.Layouts.LayoutsModule.ActiveElementView?.ElementContainer;

		#endregion

		#region Control properties shared with the Ribbon tab
		/// <summary>
		/// The number of sides to use when sketching regular polygons
		/// </summary>
		public int SketchNumberOfSides
		{
			get { return _sketchNumberOfSides; }
			set
			{
				// SetProperty returns true only when the value changed, so setting the same count
				// queues no work. The queued update is not awaited.
				if (SetProperty(ref _sketchNumberOfSides, value, nameof(SketchNumberOfSides)))
				{
					QueuedTask.Run(() =>
					{
						// any existing edit sketch gets polygon-ified
						ActiveElementViewInternal?.SetRegularPolygonSides(_sketchNumberOfSides);
					});
				}
			}
		}
		/// <summary>
		/// Enable snapping while sketch is open
		/// </summary>
		public bool UseSnapping
		{
			get
			{
				return _useSnapping;
			}
			set
			{
				if (SetProperty(ref _useSnapping, value, nameof(UseSnapping)))
				{
					// While inactive the value is only stored. It is applied at the next
					// activation.
					if (!IsActive)
						return;
					var view = ActiveElementViewInternal;
					if (view != null)
						view.SnapEnabled = _useSnapping;
				}
			}
		}

		#endregion // control properties
		#endregion // Properties

		#region Methods

		public void SetCursor(Cursor cursor)
		{
			Cursor = cursor;
		}
		public new Task DeactivateTool() => base.DeactivateTool();
		public Task OnActivateAsyncExt(bool active) => OnActivateAsync(active);
		public bool? OnActivePaneChangedExt(Pane pane) => OnActivePaneChanged(pane);
		public void OnClickExt() => OnClick();
		public void OnDoubleClickExt(MouseButtonEventArgs e) => OnDoubleClick(e);
		public void OnKeyDownExt(KeyEventArgs k) => OnKeyDown(k);
		public void OnKeyUpExt(KeyEventArgs k) => OnKeyUp(k);
		public void OnMouseDownExt(MouseButtonEventArgs e) =>	OnMouseDown(e);
		public void OnMouseUpExt(MouseButtonEventArgs e) => OnMouseUp(e);
		public void OnMouseMoveExt(System.Windows.Input.MouseEventArgs e) => OnMouseMove(e);
		public Task OnPaneActivateAsyncExt(bool active) => OnPaneActivateAsync(active);
		/// <summary>
		/// Yields false when there is no active view.
		/// </summary>
		public Task<bool> SetCurrentSketchAsync(Geometry geometry) => Task.FromResult(ActiveElementViewInternal?.SetEditSketchGeometry(geometry) ?? false);
		/// <summary>
		/// Reports true even when no view exists and nothing was finished.
		/// </summary>
		public Task<bool> FinishSketchAsync() { ActiveElementViewInternal?.FinishEditSketch(); return Task.FromResult(true); }
		/// <summary>
		/// Yields null when there is no active view.
		/// </summary>
		public Task<Geometry> GetCurrentSketchAsync() => Task.FromResult(ActiveElementViewInternal?.GetEditSketchGeometry<Geometry>());
		public Task ClearSketchAsync() { ClearSketch(); return Task.CompletedTask; }
		public Task StartSketchAsync() => StartSketch();

		protected override async Task OnActivateImpl(bool hasViewChanged)
		{
			// The listener is awaited before the sketch starts, so its activation work finishes
			// first.
			await _listener.OnToolActivateAsync(hasViewChanged);
			await StartSketch();
		}

		protected override Task OnDeactivateImpl(bool hasViewChanged)
		{
			return _listener.OnToolDeactivateAsync(hasViewChanged);
		}

		internal override async Task<bool> FinishSketch(string geomStr, INativePropertySet attributes = null)
		{
			Geometry geom = null;
			await QueuedTask.Run(() =>
			{
				// An empty or null string leaves geom null, and the listener then receives null.
				if (!string.IsNullOrEmpty(geomStr))
				{
					geom = Interop.FromXml(geomStr);
				}
			});
			// The listener's result is returned unchanged after the optional tool switch.
			var result = await _listener.OnSketchComplete(geom);
			// unless the last tool should stay active, switch back to the selection tool so this
			// tool stops receiving mouse clicks and leaves sketch mode.
			if (!ArcGIS.Desktop.Internal.Layouts.Properties.Settings.Default.LastToolActive)
				FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
			return result;
		}

		protected override Task OnSketchCleared()
		{
			return _listener.OnSketchCancelled();
		}

		protected override Task SketchModified(Mapping.View.ViewSketchUpdatedEventArgs e)
		{
			return _listener.OnSketchModified();
		}

		protected override Task OnKeyDownExternalAsync(KeyEventArgs k, System.Windows.Point p)
		{
			if (!IsActive || ActiveElementViewInternal == null)
				return Task.CompletedTask;
			// The flag is captured before the listener runs, so the code can tell whether the
			// listener itself set Handled. If the event was already handled, the listener's async
			// handler is skipped.
			var handled = k.Handled;
			_listener.OnKeyDown(k, p);
			// Key events get no base fallback. When the listener does not take the event, nothing
			// further happens.
			if (k.Handled && !handled)
				return _listener.HandleKeyDownAsync(k, p);
			return Task.CompletedTask;
		}

		protected override Task OnKeyUpExternalAsync(KeyEventArgs k, System.Windows.Point p)
		{
			if (!IsActive || ActiveElementViewInternal == null)
				return Task.CompletedTask;
			var handled = k.Handled;
			_listener.OnKeyUp(k, p);
			if (k.Handled && !handled)
				return _listener.HandleKeyUpAsync(k, p);
			return Task.CompletedTask;
		}

		protected override Task OnDoubleClickAsync(MouseButtonEventArgs e, System.Windows.Point p)
		{
			if (!IsActive || ActiveElementViewInternal == null)
				return Task.CompletedTask;
			var handled = e.Handled;
			_listener.OnDoubleClick(e, p);
			if (e.Handled && !handled)
				return _listener.HandleDoubleClickAsync(e, p);
			// Example: Handled goes from false to true, so the listener's handler runs. If it
			// stays false, or was already true, base handling runs.
			return base.OnDoubleClickAsync(e, p);
		}

		protected override Task OnMouseDownAsync(MouseButtonEventArgs e, System.Windows.Point p)
		{
			if (!IsActive || ActiveElementViewInternal == null)
				return Task.CompletedTask;
			var handled = e.Handled;
			_listener.OnMouseDown(e, p);
			if (e.Handled && !handled)
			{
				return _listener.HandleMouseDownAsync(e, p);
			}
			// Same rule as double-click: only a listener that newly handles the press stops the
			// base sketch handling.
			return base.OnMouseDownAsync(e, p);
		}

		protected override Task OnMouseUpAsync(MouseButtonEventArgs e, System.Windows.Point p)
		{
			if (!IsActive || ActiveElementViewInternal == null)
				return Task.CompletedTask;
			var handled = e.Handled;
			_listener.OnMouseUp(e, p);
			if (e.Handled && !handled)
				return _listener.HandleMouseUpAsync(e, p);
			return base.OnMouseUpAsync(e, p);
		}

		protected override void OnMouseMoveAsync(System.Windows.Input.MouseEventArgs e, System.Windows.Point p)
		{
			if (!IsActive || ActiveElementViewInternal == null)
				return;
			var handled = e.Handled;
			_listener.OnMouseMove(e, p);
			// Base handling runs only if the event was unhandled both before and after the
			// listener. This is stricter than the other mouse handlers, and the listener has no
			// async counterpart for moves.
			if (!e.Handled && !handled)
				base.OnMouseMoveAsync(e, p);
		}
		#endregion
	}
}
