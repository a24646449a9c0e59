/*
 * Handles several editing actions on the model diagram: unfolding group containers, the
 * add-to-display and intermediate-data flags, zoom and extent history, layout locks, and the font
 * and colour of selected items. Most editing methods build an operation object before changing
 * anything and pass it to OperationManager.DoAsync once the change is done. Work on model elements
 * goes to _processor inside QueuedTask.Run, while diagram nodes are changed directly. The Check…
 * and SelectedColor queries report the value the whole selection shares, the diagram default when
 * nothing is selected, and an empty or false result when the selected items differ.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Mapping;
using MindFusion.Diagramming.Wpf;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using Internal = ArcGIS.Desktop.Internal.DesktopService;
using ShapeNode = MindFusion.Diagramming.Wpf.ShapeNode;


namespace ArcGIS.Desktop.GeoProcessing
{
	internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
	{
		#region Private region
		/// <summary>
		/// The ExpandAllOperation is created before any group is unfolded and is recorded only
		/// after unfolding, layout and link routing have finished. Because the method is async
		/// void, callers cannot await it or see its exceptions.
		/// </summary>
		internal async void UnFoldAllContainersAsync()
		{
			ExpandAllOperation op = new ExpandAllOperation(this);
			await UnFoldAllContainersOpAsync();
			await OperationManager.DoAsync(op);
		}

		/// <summary>
		/// Only top-level groups (no Container) are handled here, and nested groups are reached
		/// through recursion, so each group is visited once.
		/// </summary>
		internal async Task UnFoldAllContainersOpAsync()
		{
			foreach (var node in diagram.Nodes)
			{
				MBGroupNode GroupNode = node as MBGroupNode;
				if (GroupNode != null && GroupNode.Container == null)
				{
					// Children are unfolded before their parent, so the innermost groups open
					// first.
					await UnFoldContainersRecursiveAsync(GroupNode.Children);

					// The caption height is restored to the standard value before Folded is
					// cleared, so the expanded group shows a full caption.
					GroupNode.CaptionHeight = MBConstants.GroupCaptionHeight;
					GroupNode.Folded = false;
				}
			}

			// Layout runs once, after every group is expanded. Links are then rerouted so they
			// follow the new node positions.
			await AutoLayoutAsync(false);

			diagram.RouteAllLinks();
		}

		internal async Task UnFoldContainersRecursiveAsync(ReadOnlyDiagramNodeCollection Nodes)
		{
			// A group without children ends the recursion here. The recursion goes as deep as the
			// groups are nested.
			if (Nodes == null)
			{
				return;
			}

			foreach (var node in Nodes)
			{
				MBGroupNode GroupNode = node as MBGroupNode;
				if (GroupNode != null)
				{
					await UnFoldContainersRecursiveAsync(GroupNode.Children);

					GroupNode.CaptionHeight = MBConstants.GroupCaptionHeight;
					GroupNode.Folded = false;
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns false when there is no element tag, when the single-element processor call
		/// throws, or when any other exception occurs. Otherwise the operation is recorded and the
		/// method returns true.
		/// </summary>
		internal async Task<bool> AddToDisplayAsync(bool isAdding)
		{
			try
			{
				if (string.IsNullOrEmpty(_elementTag)) return false;

				var op = new AddToDisplayOperation(this);
				await op.InitAsync();

				// If the tagged element is part of the selection, the change applies to every
				// qualifying selected node. That path ignores per-item failures, so it always goes
				// on to record the operation.
				if (diagram.Selection.Nodes.Count > 0 && diagram.Selection.Nodes.Any(it => it.Tag != null && it.Tag.ToString().Equals(_elementTag)))
				{
					await CheckForMultiAdd2DisplayAsync(isAdding);
				}
				else
				{
					// Exceptions thrown by the processor are turned into false here, so a failed
					// change is never recorded as an operation.
					bool rv = await QueuedTask.Run(() =>
					{
						try
						{
							_processor?.AddToDisplay(_elementTag, isAdding);
							return true;
						}
						catch
						{
							return false;
						}
					});

					if (!rv) return false;
				}

				await OperationManager.DoAsync(op);
				return true;
			}
			catch (Exception)
			{

				return false;
			}
		}

		private async Task CheckForMultiAdd2DisplayAsync(bool isAdding)
		{
			// Only shape nodes whose tag does not contain "Label" are included. Each tag gets its
			// own QueuedTask, they are all awaited together, and a failure on one item does not
			// stop the others.
			await Task.WhenAll(diagram.Selection.Nodes.Where(it => it is ShapeNode && it.Tag != null && !(it.Tag as string).Contains("Label")).Select(it => it.Tag.ToString()).ToArray().Select(itm => QueuedTask.Run(
				() =>
				{
					try
					{
						_processor?.AddToDisplay(itm, isAdding);
					}
					catch
					{
						// ignored
					}
				})));
		}

		/// <summary>
		/// Forwards to SwitchModelToolParameterAsync without awaiting it.
		/// </summary>
		internal void SwitchModelToolParameter() => SwitchModelToolParameterAsync();

		/// <summary>
		/// With the tagged element in the selection, every qualifying selected node is toggled.
		/// Otherwise only the tagged element is toggled, or nothing at all when there is no tag.
		/// The operation is recorded in every case.
		/// </summary>
		internal async void SwitchIntermediateDataAsync(bool isIntermediate)
		{
			var op = new DeleteIntermediateOperation(this);
			await op.InitAsync();

			if (diagram.Selection.Nodes.Count > 0 && diagram.Selection.Nodes.Any(it => it.Tag != null && it.Tag.ToString().Equals(_elementTag)))
			{
				string[] selectedNames = diagram.Selection.Nodes.Where(it =>
				{
					if (it is MBNode)
					{
						if ((it as MBNode).ElementType == MdElementTypeEnum.mdETVariable || (it as MBNode).ElementType == MdElementTypeEnum.mdETParameter)
						{
							// Only variable or parameter nodes that have both incoming and
							// outgoing links qualify, meaning data that sits between two steps of
							// the model.
							return ((it as MBNode).OutgoingLinks.Count > 0 && (it as MBNode).IncomingLinks.Count > 0);
						}
					}
					return false;
				}).Select(it => it.Tag.ToString()).ToArray();
				await CheckForMultiIntermediateDataAsync(selectedNames, isIntermediate);

			}
			else if (!string.IsNullOrEmpty(_elementTag))
			{
				await QueuedTask.Run(() =>
				{
					_processor?.ToggleIntermediateDataFlag(_elementTag, isIntermediate);
				});
			}
			await OperationManager.DoAsync(op);
		}

		private async Task CheckForMultiIntermediateDataAsync(string[] selectedNames, bool isIntermediate)
		{
			try
			{
				// Names are toggled one after another, each on its own QueuedTask. An exception
				// stops the remaining names and is swallowed.
				foreach (var itm in selectedNames)
				{
					await QueuedTask.Run(
						() =>
						{
							_processor?.ToggleIntermediateDataFlag(itm, isIntermediate);
						});
				}
			}
			catch (Exception)
			{

			}
		}

		internal async Task<bool> DeleteIntermediateDataActualAsync()
		{
			await QueuedTask.Run(() =>
				{
					_processor?.DeleteIntermediateDataActual();
				});
			// Always returns true once the processor call completes.
			return true;
		}

		public bool CanPreviousExtent
		{
			get { return _canPrev; }
			set
			{
				// SetProperty raises the change notification that bound controls rely on.
				SetProperty(ref _canPrev, value, () => CanPreviousExtent);
			}
		}
		public bool CanNextExtent
		{
			get { return _canNext; }
			set
			{
				SetProperty(ref _canNext, value, () => CanNextExtent);
			}
		}

		/// <summary>
		/// An iterator can be added only while the model does not already contain one.
		/// </summary>
		internal bool CanAddIterator() => !ContainsIterator;

		internal void SelectAllGroup()
		{
			// The stored group is cleared before its children are selected, so it is used only
			// once. Only its direct children are selected, not nested ones.
			var _sGroupNode = _SelectedGroupNode;
			_SelectedGroupNode = null;
			if (_sGroupNode != null)
			{
				foreach (var node in _sGroupNode.Children)
				{
					node.Selected = true;
				}
			}
		}

		internal void SetZoomFactor(double ZoomValue)
		{
			if (DiagramView.ZoomFactor != ZoomValue)
			{
				var viewport = DiagramView.Viewport;
				// Zooms around the centre of the current viewport. For example, X=100 and
				// Width=400 give a centre X of 300. The resulting viewport is added to the extent
				// history, which is what PreviousExtent and NextExtent walk through.
				DiagramView.SetZoomFactor(ZoomValue, new Point(viewport.X + viewport.Width / 2, viewport.Y + viewport.Height / 2));
				extentManager.AddExtent(DiagramView.Viewport, false);
			}
		}

		internal void PreviousExtent() => extentManager.Previous();

		internal void NextExtent() => extentManager.Next();
		/// <summary>
		/// Returns true only when the selection is not empty and every selected node's IgnoreLayout
		/// equals locked. With locked=true and nodes [true, false] the result is false, and an
		/// empty selection also gives false.
		/// </summary>
		internal bool AllElementsLockState(bool locked)
		{
			if (diagram == null) return false;

			var selectionNodes = diagram.Selection.Nodes;
			bool allLocked = false;

			foreach (var node in selectionNodes)
			{
				if (node.IgnoreLayout != locked)
				{
					allLocked = false;
					break;
				}

				allLocked = true;
			}
			return allLocked;
		}

		/// <summary>
		/// Wraps the synchronous result in an already completed task, so the value is never null.
		/// </summary>
		internal Task<bool?> AllElementsLockStateAsync(bool lockState) => Task.FromResult<bool?>(AllElementsLockState(lockState));

		internal Task SetElementLockStateAsync(bool lockState)
		{
			// Does nothing until the pane has loaded.
			if (!this.isPaneLoaded)
			{
				return Task.FromResult(0);
			}
			foreach (var node in diagram.Selection.Nodes)
			{
				// The lock state is stored in IgnoreLayout, the same flag that
				// AllElementsLockState reads.
				node.IgnoreLayout = lockState;
			}

			return Task.FromResult(0);
		}


		internal async Task<bool> ChangeFontSizeByAsync(double newSize)
		{
			int selection_count = diagram.Selection.Nodes.Count;
			if (selection_count <= 0)
				return false;

			// The size is applied exactly as given. Unlike ChangeLabelFontsSizeAsync, this method
			// does not clamp it.
			FormatElementOperation op = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeFontSizeOperation, newSize.ToString(), selection_count);
			foreach (var node in diagram.Selection.Nodes)
				node.FontSize = newSize;

			await OperationManager.DoAsync(op);
			return true;
		}

		internal async Task<bool> FontSizeIncrementButtonAsync()
		{
			if (diagram.Selection.Nodes.Count <= 0)
				return false;

			var value = 2;
			// Applies a step of +2 points, then redraws the selection.
			await ChangeFontSizeByDeltaAsync(value);

			RefreshSelection();
			return true;
		}

		/// <summary>
		/// The parameter is a change in size, not a size. A result below 1 is set to 1: for
		/// example, 2.5 + (−2) gives 1.0, while 10 + (−2) gives 8.
		/// </summary>
		private async Task<bool> ChangeFontSizeByDeltaAsync(double currentSize)
		{
			int selection_count = diagram.Selection.Nodes.Count;
			if (selection_count <= 0)
				return false;

			FormatElementOperation op = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeFontSizeIncreaseOperation, currentSize.ToString("0.0"), selection_count);
			foreach (var node in diagram.Selection.Nodes)
			{
				if (node.FontSize + currentSize >= 1)
					node.FontSize += currentSize;
				else
					node.FontSize = 1.0;
			}

			await OperationManager.DoAsync(op);
			return true;
		}

		// need to turn off and on again for item to refresh
		private void RefreshSelection()
		{
			// take reference of selection nodes
			var NodeRefList = new DiagramNodeCollection();
			// The nodes are copied first because clearing the selection empties Selection.Nodes.
			foreach (var node in diagram.Selection.Nodes)
				NodeRefList.Add(node);

			diagram.Selection.Clear();

			foreach (var node in NodeRefList)
				node.Selected = true;
		}

		internal async Task<bool> FontSizeDecrementButtonAsync()
		{
			if (diagram.Selection.Nodes.Count <= 0)
				return false;

			var value = -2;
			// Applies a step of −2 points, with a floor of 1, then redraws the selection.
			await ChangeFontSizeByDeltaAsync(value);

			RefreshSelection();
			return true;
		}

		internal async Task<bool> ChangeLabelFontsAsync(string p)
		{
			int selection_count = diagram.Selection.Nodes.Count;

			// With nothing selected, the family becomes the diagram default and the operation is
			// still recorded, with a count of zero.
			FormatElementOperation op = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeFontOperation, selection_count);
			var family = new System.Windows.Media.FontFamily(p);

			if (selection_count > 0)
			{
				foreach (var node in diagram.Selection.Nodes)
				{
					if (node.FontFamily != family)
						node.FontFamily = family;
				}
			}
			else
			{
				diagram.fontFamily = family;
			}
			await OperationManager.DoAsync(op);
			return true;
		}

		internal string CheckFontFamilies()
		{
			if (diagram == null) return "";
			// Returns the family the whole selection shares, the diagram default when nothing is
			// selected, or "" when the selected nodes use different families.
			var familyName = diagram.fontFamily.Source;
			if (diagram.Selection.Nodes.Count > 0)
			{
				FontFamily nodeFamily = diagram.Selection.Nodes[0].FontFamily;
				familyName = nodeFamily.Source;
				foreach (var sNode in diagram.Selection.Nodes)
				{
					if (sNode.FontFamily.Source != nodeFamily.Source)
					{
						familyName = "";
						break;
					}
				}
			}
			return familyName;
		}

		internal async Task<bool> ChangeLabelFontsSizeAsync(double fontSize)
		{
			int selection_count = diagram.Selection.Nodes.Count;
			// Keeps the size between 1 and 72: 100 becomes 72 and 0.5 becomes 1.
			fontSize = (fontSize > 72) ? 72 : fontSize;
			fontSize = (fontSize <= 1) ? 1 : fontSize;

			if (selection_count > 0)
			{
				double prevSize;
				// Returns false without recording an operation when every selected node already
				// has this size.
				if ((Double.TryParse(CheckFontFamilySize(), out prevSize)) && (prevSize == fontSize))
					return false;
				FormatElementOperation op = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeFontSizeOperation, fontSize.ToString("0.0"), selection_count);
				foreach (var node in diagram.Selection.Nodes)
				{
					node.FontSize = fontSize;
				}
				await OperationManager.DoAsync(op);
			}
			else
			{
				// With nothing selected, only the default size changes and no operation is
				// recorded.
				diagram.fontSize = fontSize;
			}
			return true;
		}

		internal string CheckFontFamilySize()
		{
			if (diagram == null) return "";

			var selection_count = diagram.Selection.Nodes.Count;
			string fontSizeStr = "";
			// Returns "" when nothing is selected, when the sizes differ, or when the first size
			// is not positive.
			if (selection_count > 0)
			{
				double size = diagram.Selection.Nodes[0].FontSize;
				if (size > 0)
				{
					foreach (var x in diagram.Selection.Nodes)
					{
						if (x.FontSize != size)
						{
							return "";
						}
					}
					fontSizeStr = size.ToString();
				}
			}
			return fontSizeStr;
		}

		internal async Task<bool> ChangeColorEventAsync(ArcGIS.Core.CIM.CIMColor color)
		{
			if (diagram == null) return false;
			SolidColorBrush brush;
			var selection_count = diagram.Selection.Items.Count;
			var cimColor = color as CIMRGBColor;
			// CIM alpha runs from 0 to 100 and is scaled to a byte, with the fraction dropped. For
			// example, alpha 50 gives 127.5, which becomes 127.
			brush = new SolidColorBrush(Color.FromArgb((byte)(cimColor.Alpha * 255.0f / 100.0f), (byte)cimColor.R, (byte)cimColor.G, (byte)cimColor.B));

			if (selection_count <= 0)
			{
				// With nothing selected, only the default text brush changes, and the method
				// returns false.
				diagram.nodeTextBrush = brush;
				return false;
			}

			FormatElementOperation op = new FormatElementOperation(this, GpResources.ModelBuilder_ChangeColorOperation, selection_count);

			foreach (var sItem in diagram.Selection.Items)
			{
				if (sItem is ShapeNode)
				{
					sItem.TextBrush = brush;
				}
				else if (sItem is DiagramLink)
				{
					// Links get both Stroke and Brush, while nodes get TextBrush. SelectedColor
					// reads the colour back from these same properties.
					sItem.Stroke = sItem.Brush = brush;
				}
				else if (sItem is MBGroupNode)
				{
					sItem.TextBrush = brush;
				}
			}

			await OperationManager.DoAsync(op);
			return true;
		}

		internal bool CompareBrushes(Brush a, Brush b)
		{
			// Only two solid brushes with equal Color and Opacity count as equal. Any other kind
			// of brush compares as unequal.
			if (a is SolidColorBrush && b is SolidColorBrush)
			{
				SolidColorBrush aBrush = a as SolidColorBrush;
				SolidColorBrush bBrush = b as SolidColorBrush;
				if (aBrush.Color == bBrush.Color && aBrush.Opacity == bBrush.Opacity)
					return true;
			}
			return false;
		}

		internal CIMRGBColor SelectedColor()
		{
			try
			{
				// Falls back to the colour from the settings, read as components 0 to 3 for R, G,
				// B and Alpha, when there is no diagram or no default brush.
				if (diagram == null || diagram.nodeTextBrush == null)
				{
					return new CIMRGBColor()
					{
						R = (float)ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions.cimColor.GetColorComponent(0),
						G = (float)ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions.cimColor.GetColorComponent(1),
						B = (float)ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions.cimColor.GetColorComponent(2),
						Alpha = (float)ArcGIS.Desktop.Internal.GeoProcessing.Properties.Settings.Default.MBExtendedOptions.cimColor.GetColorComponent(3),
					} as CIMRGBColor;
				}

				Color color;
				if (diagram.Selection.Items.Count <= 0)
				{
					color = (diagram.nodeTextBrush as SolidColorBrush).Color;
					return new CIMRGBColor()
					{
						R = (float)color.R,
						G = (float)color.G,
						B = (float)color.B,
						Alpha = (float)(color.A * 100.0f / 255.0f),
					} as CIMRGBColor;
				}

				var itemsCount = diagram.Selection?.Items?.Count;
				if ((itemsCount ?? 0) > 0)
				{
					Brush nodeBrush;
					if (diagram.Selection.Items[0] is DiagramLink)
					{
						nodeBrush = diagram.Selection.Items[0].Stroke;
					}
					else
					{
						nodeBrush = diagram.Selection.Items[0].TextBrush;
					}
					var brushIsDifferent = false;

					foreach (var item in diagram.Selection.Items)
					{
						// Links are compared by Stroke and other items by TextBrush. One mismatch
						// makes the colour mixed.
						if (!CompareBrushes(nodeBrush, (item is DiagramLink) ? item.Stroke : item.TextBrush))
						{
							brushIsDifferent = true;
							break;
						}
					}

					if (!brushIsDifferent)
					{
						color = (nodeBrush as SolidColorBrush).Color;
						return new CIMRGBColor()
						{
							R = color.R,
							G = color.G,
							B = color.B,
							Alpha = (color.A * 100.0f / 255.0f),
						} as CIMRGBColor;
					}
				}

				// use default black if nothing selected or if brush for node is different color
				return new CIMRGBColor()
				{
					R = 0,
					G = 0,
					B = 0,
					Alpha = 0,
				} as CIMRGBColor;
			}
			catch
			{
				// ignored
			}
			// Any exception ends here and returns the same all-zero colour.
			return new CIMRGBColor()
			{
				R = 0,
				G = 0,
				B = 0,
				Alpha = 0,
			} as CIMRGBColor;
		}

		internal bool CheckFontItalics()
		{
			int selection_count = diagram.Selection.Nodes.Count;
			bool itemTrue = false;
			// Returns true only when every selected node is italic. With nothing selected, the
			// diagram's default style decides.
			if (selection_count == 0)
				return (diagram.fontStyle == FontStyles.Italic) ? true : false;

			foreach (var sNode in diagram.Selection.Nodes)
			{
				if (FontStyles.Italic == sNode.FontStyle)
				{
					itemTrue = true;
				}
				else
				{
					return false;
				}
			}
			return itemTrue;
		}

		internal bool CheckFontUnderlines()
		{
			int selection_count = diagram.Selection.Nodes.Count;
			bool itemTrue = false;
			if (selection_count == 0)
				return diagram.isNodeTextUnderlined;

			foreach (var sNode in diagram.Selection.Nodes)
			{
				if (TextDecorations.Underline == sNode.TextDecorations)
				{
					itemTrue = true;
				}
				else
				{
					return false;
				}
			}
			return itemTrue;
		}
	}
}
