/*
 * Provides an attached WPF property that focuses a control, and also selects all of its text when
 * the control is a DoubleEditBox. Alongside it sits the view model behind the change-node-Z panel.
 * SetNode finds the TIN node closest to a clicked point on the worker thread. Then, on the UI
 * thread, it either deselects that node (a Ctrl-click on the same node) or loads the node's Z into
 * Height, selects it and requests focus on the height box. The adjust command writes Height to the
 * targeted node through the session, then clears the target and the overlays. TargetNode gates the
 * adjust command, so the code calls RaiseCanExecuteChanged after changing it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using Application = System.Windows.Application;
using Cursors = System.Windows.Input.Cursors;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	public static class FocusBehavior
	{
		public static readonly DependencyProperty MoveFocusProperty =
			DependencyProperty.RegisterAttached("MoveFocus", typeof(bool), typeof(FocusBehavior),
				new PropertyMetadata(false, OnMoveFocusPropertyChanged));

		public static bool GetMoveFocus(Control control)
		{
			return (bool)control.GetValue(MoveFocusProperty);
		}

		public static void SetMoveFocus(Control control, bool value)
		{
			control.SetValue(MoveFocusProperty, value);
		}

		private static void OnMoveFocusPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			Control control = obj as Control;
			if (control == null || !(args.NewValue is bool))
				return;

			// Only a change to true has an effect, so a binding must go false and then true to
			// focus the control again.
			if ((bool)args.NewValue)
			{
				control.Focus();
				DoubleEditBox editBox = control as DoubleEditBox;
				if (editBox != null)
					editBox.SelectAll();
			}
		}
	}

	public class TinEditorChangeNodeZOverlayModel : ViewModelBase, ITinEditorOverlayModel
	{
		private double _height;
		private double _selectedNodeX = double.NaN;
		private double _selectedNodeY = double.NaN;
		private bool _moveFocusToHeight = false;

		private RelayCommand _adjustNodeZCmd;
		private RelayCommand _resetTargetNodeCmd;
		private MapPoint _targetNode;

		public TinEditorChangeNodeZOverlayModel()
		{
			_adjustNodeZCmd = new RelayCommand(
				() => { Util.NonAwaitCall(() => this.OnAdjustNodeZ()); },
				() => CanAdjustNodeZ(),
				true, true);
			_resetTargetNodeCmd = new RelayCommand(
				() => { ResetTargetNode(); },
				() => TargetNode != null,
				true, true);
		}

		internal Task SetNode(MapPoint pnt)
		{
			double prevSelectedNodeX = double.NaN;
			double prevSelectedNodeY = double.NaN;
			// A Ctrl-click counts only when a node is already targeted. The previous node
			// coordinates are kept so that a repeat click on the same node can be detected.
			bool checkCtrlSelect = TargetNode != null && (Keyboard.Modifiers & ModifierKeys.Control) > 0;
			if (checkCtrlSelect)
			{
				prevSelectedNodeX = _selectedNodeX;
				prevSelectedNodeY = _selectedNodeY;
			}

			// Resetting to false here makes the later true a real change, so the focus callback
			// fires again.
			this.MoveFocusToHeight = false;
			// Clearing the target first disables the adjust command while the query runs.
			this.TargetNode = null;
			_adjustNodeZCmd?.RaiseCanExecuteChanged();
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return Task.CompletedTask;

			double x = pnt.X;
			double y = pnt.Y;
			// z starts as NaN and becomes a number only when the query finds a node, which is how
			// a hit is told apart from a miss.
			double z = double.NaN;

			return QueuedTask.Run(() =>
			{
				try
				{
					// x and y go in as the clicked point and come back as the closest node's
					// position. Exceptions are swallowed, so the finally block still runs.
					Analyst3DModule.Analyst3DDatasetService.QueryClosestTinNodePosition(Project.Current.GetID(), session.TinLayer.URI, ref x, ref y, ref z);
					if (!double.IsNaN(z))
					{
						this.TargetNode = pnt;
					}
				}
				catch
				{
					// pass
				}
				finally
				{
					// These are stored even after a miss or an exception, in which case they may
					// still hold the clicked point rather than a node position.
					this._selectedNodeX = x;
					this._selectedNodeY = y;
					// Invoke with an async lambda returns once the lambda reaches its first await,
					// so the node selection can complete after the task returned by SetNode.
					Application.Current.Dispatcher.Invoke(async () =>
					{
						session.RemoveHighlightOverlay();
						// Did we hit the same node as previously when doing ctrl select
						if (checkCtrlSelect && !double.IsNaN(this._selectedNodeX) && !double.IsNaN(prevSelectedNodeX) && Math.Abs(this._selectedNodeX - prevSelectedNodeX) < 1e-8 &&
							!double.IsNaN(this._selectedNodeY) && !double.IsNaN(prevSelectedNodeY) && Math.Abs(this._selectedNodeY - prevSelectedNodeY) < 1e-8)
						{
							// Remove target overlay and clear target node
							// so subsequent change node z does not affect the selected node.
							session.RemoveSelectionOverlay();
							this.TargetNode = null;
						}
						else if (!double.IsNaN(z))
						{
							// This branch is reached for an ordinary hit or for a Ctrl-click on a
							// different node, meaning one more than 1e-8 away in X or Y. The
							// node's Z fills the height box before the node is selected.
							this.Height = z;
							await session.SelectTinElementAtPosition(pnt.X, pnt.Y, esriTinElementType.esriTinNode);
							this.MoveFocusToHeight = true;
						}
						_adjustNodeZCmd?.RaiseCanExecuteChanged();
					});
				}
			});
		}

		private async Task OnAdjustNodeZ()
		{
			// Returns at once when no node is targeted.
			if (!CanAdjustNodeZ())
				return;

			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

			// Applies the typed Height to the targeted node, then clears the selection overlay and
			// the target so the next click starts fresh.
			await session.ChangeNodeZ(session.MapView(), TargetNode, _height);
			await session.RemoveSelectionOverlay();
			ResetTargetNode();
		}

		public bool CanAdjustNodeZ()
		{
			return this.TargetNode != null;
		}

		internal MapPoint TargetNode
		{
			get => _targetNode;
			private set => this.SetProperty(ref _targetNode, value, () => TargetNode);
		}

		internal void ResetTargetNode()
		{
			this.TargetNode = null;
			_adjustNodeZCmd?.RaiseCanExecuteChanged();
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;
			session.RemoveSelectionOverlay();
			session.RemoveHighlightOverlay();
		}

		public System.Windows.Input.ICommand AdjustNodeZCmd => this._adjustNodeZCmd;

		public System.Windows.Input.ICommand ResetTargetNodeCmd => this._resetTargetNodeCmd;

		public double Height
		{
			get => _height;
			set => this.SetProperty(ref _height, value, () => Height);
		}

		public bool MoveFocusToHeight
		{
			get => _moveFocusToHeight;
			// Set on the UI thread because the attached FocusBehavior reacts to this change by
			// focusing a control.
			set { Utilities.RunOnUIThread(() => this.SetProperty(ref _moveFocusToHeight, value, () => MoveFocusToHeight)); }
		}

		public void Dispose()
		{
			_adjustNodeZCmd?.Disconnect();
			_resetTargetNodeCmd?.Disconnect();
		}

		public string OpenedTitle => Analyst3D.LocalResources.TinDatasetRes.ChangeNodeZ;

		public string ClosedTitle => Analyst3D.LocalResources.TinDatasetRes.ChangeNodeZ;

		public void OnShowInformation()
		{
			FrameworkApplication.ShowHelpTopic("120001822");
		}
	}
}
