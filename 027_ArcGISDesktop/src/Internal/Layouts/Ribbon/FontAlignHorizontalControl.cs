/*
 * Ribbon control for horizontal text alignment of selected elements, with the base class driving
 * apply and query through the two overrides. It refreshes its state when an element's style
 * changes or the element selection changes, and stops listening on Dispose. Its enabled state
 * follows whether the font-name sub-style is enabled.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Framework.Dialogs;
 
namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class FontAlignHorizontalControl : ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon.FontAlignCustomControlBase, IDisposable
	{
		public FontAlignHorizontalControl()
			: base()
		{
			ElementEvent.Subscribe(OnElementEvent);
			ArcGIS.Desktop.Internal.Mapping.Events.ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
		}
		void IDisposable.Dispose()
		{
			ElementEvent.Unsubscribe(OnElementEvent);
			ArcGIS.Desktop.Internal.Mapping.Events.ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
		}
		/// <summary>
		/// Fire-and-forget wrapper so the event handlers can start an asynchronous refresh without
		/// awaiting it.
		/// </summary>
		private async void Refresh()
		{
			//update
			await RefreshAsync();
		}
		private void OnElementEvent(ElementEventArgs args)
		{
			// Only style changes trigger a refresh; other element events are ignored.
			if (args?.Hint != ElementEventHint.StyleChanged)
				return;

			//update
			Refresh();
		}
		private void OnElementSelectionChanged(ArcGIS.Desktop.Internal.Mapping.Events.ElementSelectionChangedEventArgs args)
		{
			//update
			Refresh();
		}
		public override async Task ApplyAsync(HorizontalAlignment alignment)
		{
			//apply
			await Element.ApplyStyleAsync(Convert.ToString((int)alignment), ServiceContracts.SubStyle.FontHorizontalAlignment, true);
		}
		public override async Task<HorizontalAlignment?[]> QueryAsync()
		{
			//query
			return await Element.QuerySelectedFontAlignments();
		}
		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Enabled is recomputed on every update.
			Enabled = IsEnabled();
		}
		public bool IsEnabled()
		{
			return Element.IsSubStyleEnabled(ServiceContracts.SubStyle.FontName);
		}
	}
}
