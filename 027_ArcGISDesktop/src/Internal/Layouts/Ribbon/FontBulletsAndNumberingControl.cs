/*
 * Ribbon control for bullet lists and list levels in text that is being edited inline. Apply and
 * query act only when the active element view has an inline-edit element name and a selected
 * Element, and run on the queued task. State refreshes on element property changes and selection
 * changes, and the subscriptions end on Dispose.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class FontBulletsAndNumberingControl : FontBulletsAndNumberingControlBase, IDisposable
	{
		public FontBulletsAndNumberingControl()
		{
			ElementEvent.Subscribe(OnElementEvent);
			ArcGIS.Desktop.Internal.Mapping.Events.ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
		}

		void IDisposable.Dispose()
		{
			ElementEvent.Unsubscribe(OnElementEvent);
			ArcGIS.Desktop.Internal.Mapping.Events.ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
		}
		private async void Refresh()
		{
			//update
			await RefreshAsync();
		}
		private void OnElementEvent(ElementEventArgs args)
		{
			// Only property-change events trigger a refresh; other element events are ignored.
			if (args?.Hint != ElementEventHint.PropertyChanged)
				return;

			//update
			Refresh();
		}
		private void OnElementSelectionChanged(ArcGIS.Desktop.Internal.Mapping.Events.ElementSelectionChangedEventArgs args)
		{
			//update
			Refresh();
		}
		public override async Task ApplyAsync(BulletsAndNumberingCommand cmd)
		{
			// Without an inline-edit element name or a selected Element there is nothing to edit,
			// so the command is dropped.
			var view = LayoutsModule.ActiveElementView;
			if (string.IsNullOrEmpty(view?.InlineEditElementName))
				return;

			var element = view?.ElementContainerInternal?.SelectedElement as Element;
			if (null == element)
				return;

			//apply
			await QueuedTask.Run(() => {
				try
				{
					// Each command maps to one edit-sketch call on the view; any other value does
					// nothing.
					switch (cmd)
					{
						case BulletsAndNumberingCommand.AddBulletedList:
							view.AddEditSketchBulletList();
							break;
						case BulletsAndNumberingCommand.RemoveBulletedList:
							view.RemoveEditSketchBulletList();
							break;
						case BulletsAndNumberingCommand.Increase:
							view.ChangeEditSketchSelectedListLevels(true);
							break;
						case BulletsAndNumberingCommand.Decrease:
							view.ChangeEditSketchSelectedListLevels(false);
							break;
						default:
							break;
					}
				}
				catch (Exception)
				{
					// failed
				}
			});
		}

		public override async Task<BulletsAndNumberingInfo?> QueryAsync()
		{
			var view = LayoutsModule.ActiveElementView;
			// Null tells the caller there is no inline edit to report on.
			if (string.IsNullOrEmpty(view?.InlineEditElementName))
				return null;

			var element = view?.ElementContainerInternal?.SelectedElement as Element;
			if (null == element)
				return null;

			//query
			var info = await QueuedTask.Run(() => {
				var result = new BulletsAndNumberingInfo();

				try
				{
					result.Levels = view.QueryEditSketchSelectedListLevels();
					// Bullets are reported when any selected list level is above zero, e.g. levels
					// [0, 2] gives true while [0, 0] or null gives false.
					result.HasBullets = result.Levels?.Any(l => (0 < l)) ?? false;
					// Numbering is never reported as present.
					result.HasNumbering = false;
				}
				catch (Exception)
				{
					// probably not supported
				}
				// If the level query throws, the default info with no levels is returned.
				return Task.FromResult( result);
			});

			return info;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			Enabled = IsEnabled();
		}
		public bool IsEnabled()
		{
			// Both inline editing and an enabled font-name sub-style are needed for the control to
			// be enabled.
			return LayoutsModule.IsInlineEditing
				&& Element.IsSubStyleEnabled(ServiceContracts.SubStyle.FontName);
		}
	}
}
