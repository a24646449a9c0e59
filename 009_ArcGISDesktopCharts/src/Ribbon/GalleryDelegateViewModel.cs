using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Charts.Ribbon
{
	/// <summary>
	/// Delegate for the chart format galleries.
	/// Used for the In-line element and the foldout charts panes
	/// </summary>
	internal class GalleryDelegateViewModel<T, U> : ViewModelBase, IGalleryDelegateViewModel<T, U>
		where T : ChartFormatGalleryItem<U>, new()
	{
		protected readonly bool _isInRibbon;
		private bool _applying;
		protected bool _isInLine;
		protected bool _ignoreApply;
		protected bool _isNew;
		private FormatStyleType _formatStyle;

		public FormatElement SelectedElement { get; set; }
		private ObservableCollection<T> _itemCollection;
		public ObservableCollection<T> ItemCollection
		{
			get => _itemCollection;
			set => SetProperty(ref _itemCollection, value, () => ItemCollection);
		}

		// apply the clicked theme
		private T _selectedItem;
		public T SelectedItem
		{
			get => _selectedItem;
			set
			{
				// SetProperty returns false when the same item is clicked again, so resetting the
				// selection to null below lets the next click on that item apply it once more.
				bool valueChanged = SetProperty(ref _selectedItem, value, () => SelectedItem);

				if (valueChanged && value != null)
				{
					// Not awaited, so the setter returns before the chart is updated. Errors
					// raised inside ApplyAsync are not observed here.
					ApplyAsync(value);
					// Clearing the selection right away keeps the gallery acting like a button and
					// not a persistent choice.
					SetProperty(ref _selectedItem, default(T), () => SelectedItem);
				}
			}
		}

		// Ctor
		public GalleryDelegateViewModel(FormatStyleType formatStyle, bool isInRibbon)
		{
			_isInRibbon = isInRibbon;
			_formatStyle = formatStyle;
			_itemCollection = new ObservableCollection<T>();
			SelectedElement = new FormatElement("Chart Theme", FormatElementType.enumElementType_Theme, null, true, true);
		}

		public virtual async Task ApplyAsync(T item)
		{
			if (_ignoreApply || item == null)
				return;

			FormatElement selElements = SelectedElement;
			if (selElements == null || ChartUtils.GetActiveChart() == null)
				return;

			// Fetched a second time rather than reusing the value checked above.
			var activeChart = ChartUtils.GetActiveChart();
			var cimChart = await activeChart.getCIMChartAsync();
			if (cimChart != null)
			{
				string styleXml = await QueuedTask.Run(() =>
				{
					return XmlUtil.SerializeObject(item.FormatType);
				});
				// The style is sent as XML. The returned flag reports a palette change and is
				// carried through to the style changed event.
				bool paletteChanged = await ChartUtils.ApplyFormatStyle(cimChart, selElements.ElementType, _formatStyle, styleXml);
				await activeChart.updateCIMChart(cimChart);
				// Commit runs after updateCIMChart so that the saved chart holds the new style
				// before listeners are notified.
				await activeChart.CommitAsync();

				// The event is published on the UI thread because its subscribers refresh gallery
				// images and selection.
				await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					ChartElementStyleChangedEvent.Publish(new ChartElementStyleChangedEventArgs(selElements, _formatStyle, activeChart, paletteChanged));
				}));
			}
		}

		public virtual async Task<T> QueryAsync()
		{
			string styleXml = null;
			var activeChart = ChartUtils.GetActiveChart();
			// Returns null as well as when no style is set, so callers must accept a null item.
			if (activeChart == null) //maybe a new project that has yet to open a chartseries
				return default;

			//
			//  If the style gallery is foldout, use ChartUtils.CurrentFormatElement to get the style on the element currently
			//  selected in the Chart Pane tree view, not the selected element in the gallery during its IniLine life.
			//
			FormatElement selElements = (!_isInRibbon && SelectedElement!=null) ? SelectedElement : ChartUtils.CurrentFormatElement;
			if (selElements == null)
				return default(T);

			CIMChart cimChart = await activeChart.getCIMChartAsync();
			if (cimChart != null)
			{
				string styleValue = await ChartUtils.QueryFormatStyle(cimChart, selElements.ElementType, _formatStyle);
				styleXml = styleValue;

				//  Don't go through the XML deserialize if styleXml is null.  This allows the gallery to be un-selected during an
				//  in-line chart operation (ie, uncharted fields being added to theme presets)
				if (string.IsNullOrEmpty(styleXml))
					return default(T);
			}
			// styleXml stays null when getCIMChartAsync returns null, and the deserializer is
			// still called in that case.
			return await QueuedTask.Run<T>(() => XmlUtil.DeserializeXML<T>(styleXml, false));
		}

		public virtual async Task RefreshAsync()
		{
			if (_applying)
				return;

			// In-line and new galleries never show the current style, so no query is made for
			// them.
			if (!_isInLine && !_isNew)
				await QueryAsync();
		}
	}
}
