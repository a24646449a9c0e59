using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// The dot density page's state that its other pieces read, and its answers to the symbol picker, the
	/// color menu, the sample size page, the engine's patch callback and its rows.
	/// </summary>
	internal partial class DotDensitySymbolizerViewModel
	{
		private readonly object _dotDensitySelectedItemsLock = new object();
		private bool _isBackgroundSymbolUpdating;
		private DotDensityChartItemContainer _colorTargetContainer;

		public DotDensitySymbolizerViewModel(FeatureLayer selectedLayer, RendererTarget rendererTarget) : base(selectedLayer, rendererTarget)
		{
			MapView = MappingModule.ActiveMapViewInternal;
			DotDensityContainerCollection = new ThreadSafeObservableCollection<DotDensityChartItemContainer>();
		}

		/// <summary>The rows selected in the page's list, in the order they were clicked.</summary>
		public List<DotDensityChartItemContainer> SelectedDotDensityContainers { get; } = new List<DotDensityChartItemContainer>();

		/// <summary>The row the page's list shows as current.</summary>
		public DotDensityChartItemContainer SelectedDotDensityContainer { get; set; }

		/// <summary>The number of colors the color scheme gives the fields (at least 3).</summary>
		public int NumberOfClasses { get; set; }

		/// <summary>Initializes the page: from the layer's dot density renderer, or a new one for the layer.</summary>
		public override async Task InitializeAsync(string identifier = null)
		{
			if (ViewModelInitialized)
				return;
			if ((SelectedLayer as IInternalFeatureRendererInfo)?.GetRendererType(CurrentRendererTarget) == FeatureRendererType.DotDensityRenderer)
				await InitUIFromExistingRenderer(false, false);
			else
				await CreateDotDensityRenderer(identifier);
			await base.InitializeAsync(identifier);
		}

		public override async Task Refresh(bool background = false)
		{
			if (!ViewModelInitialized && !SymbolizerUtils.IsLayerValid(SelectedLayer))
				return;
			await InitUIFromExistingRenderer(true, background);
		}

		/// <summary>The row labels beside the dot (its value and unit) are read again.</summary>
		private void UpdateLabelPreview()
		{
			NotifyPropertyChanged(nameof(DotValue));
			NotifyPropertyChanged(nameof(DotDensityUnit));
			NotifyPropertyChanged(nameof(DotDensitySymbolLabel));
		}

		/// <summary>Drops the rows and the selection before the page is filled from the renderer again.</summary>
		private Task ResetViewModelState()
		{
			ClearSelectedItems();
			_isBackgroundSymbolUpdating = false;
			_colorTargetContainer = null;
			DotDensityContainerCollection.ForEachEx(container => container.Dispose(false));
			return Utilities.StartOnUIThread(() => DotDensityContainerCollection.ClearEx());
		}

		/// <summary>The rows that draw dots (not the empty or exclusion row), in list order.</summary>
		private List<DotDensityChartItemContainer> FieldContainers() =>
			DotDensityContainerCollection.WhereEx(x => x.ContainerType == DotDensityChartItemType.DefaultContainer);

		/// <summary>
		/// Writes the rows' fields, expressions, labels and symbols into the renderer as an undoable edit; a
		/// row without a symbol (a field just added) takes the symbol of the row above it.
		/// </summary>
		private async Task UpdateRendererFields(DotDensityChartItemContainer container, string operationName)
		{
			bool errorMessage = false;
			try
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
				var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - " + operationName);
				var rows = FieldContainers();
				if (string.IsNullOrEmpty(container.SymbolReferenceXml))
				{
					var above = rows.TakeWhile(x => x != container).LastOrDefault();
					container.SymbolReferenceXml = above?.SymbolReferenceXml;
					container.SymbolImage = above?.SymbolImage;
				}
				if (!container.HasNonEmptyExpression)
					container.Label = container.FieldPickerProps.SelectedFieldName;
				renderer.FieldNames = new string[rows.Count];
				renderer.FieldLabels = new string[rows.Count];
				ReorderRendererFieldsAndExpressions(rows, renderer);
				await UpdateRendererSymbols(rows, renderer);
				await UpdateCIMAsync(renderer, operationName);
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- Symbology dock pane : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- Symbology dock pane : end ---");
				errorMessage = true;
			}
			finally
			{
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
			}
		}

		#region IDotDensityChartItemContainerCallback

		/// <summary>
		/// The empty row got a field: the field joins the renderer, and a new empty row follows it for the
		/// next field (it leaves out the fields in use).
		/// </summary>
		public async Task FieldAdded(DotDensityChartItemContainer container)
		{
			if (!ViewModelInitialized)
				return;
			await UpdateRendererFields(container, SymbolizerRes.DotDensityFieldAddedOperationMessage);
			var usedFields = FieldContainers().Where(x => !x.HasNonEmptyExpression).Select(x => x.FieldPickerProps.SelectedFieldName).ToList();
			var emptyContainer = new DotDensityChartItemContainer(SelectedLayer as FeatureLayer, string.Empty, string.Empty, null, null, null, this,
				usedFields, DotDensityChartItemType.EmptyContainer);
			await Utilities.StartOnUIThread(() => DotDensityContainerCollection.Insert(DotDensityContainerCollection.IndexOfEx(container) + 1, emptyContainer));
		}

		/// <summary>A row's field or expression changed: the renderer takes it.</summary>
		public Task SelectedFieldUpdated(DotDensityChartItemContainer container)
		{
			if (!ViewModelInitialized)
				return Task.CompletedTask;
			return UpdateRendererFields(container, SymbolizerRes.DotDensityFieldUpdatedOperationMessage);
		}

		#endregion

		#region ISampleSizeUpdated

		/// <summary>The renderer takes the sample size its dot value is computed from (the sample size page's identifier is the edit's).</summary>
		async Task ISampleSizeUpdated.SampleSizeChanged(int updatedSampleSize, string identifier)
		{
			if (!ViewModelInitialized)
				return;
			SampleSize = updatedSampleSize;
			var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - SampleSizeChanged");
			renderer.SampleSize = updatedSampleSize;
			await UpdateCIMAsync(renderer, SymbolizerRes.DotDensitySampleSizeOperationMessage, identifier);
		}

		#endregion

		#region ISymbolApply

		/// <summary>
		/// The symbol picker's symbol goes to the background dots when they are edited, otherwise to the rows
		/// whose symbol was chosen (the exclusion row's becomes the renderer's exclusion symbol).
		/// </summary>
		async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
		{
			if (symbolsXml == null || symbolsXml.Count < 1 || !ViewModelInitialized)
				return;
			var symbolRef = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);
			if (symbolRef == null)
				return;
			var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - ApplySymbols");
			var symbolXml = XmlUtil.ToXml(symbolRef);
			string operationName;
			if (_isBackgroundSymbolUpdating)
			{
				_backgroundSymbolRefXML = symbolXml;
				BackgroundSymbolImage = await PreviewImage(symbolRef);
				operationName = SymbolizerRes.DotDensityBackgroundSymbolOperationMessage;
			}
			else
			{
				var targets = DotDensityContainerCollection.WhereEx(x => x.IsSymbolSelected);
				if (targets.Count == 0 && SelectedDotDensityContainer != null)
					targets.Add(SelectedDotDensityContainer);
				if (targets.Count == 0)
					return;
				foreach (var container in targets)
					await SetContainerSymbol(container, symbolRef, renderer);
				operationName = SymbolizerRes.DotDensitySymbolOperationMessage;
			}
			await UpdateRendererSymbols(FieldContainers(), renderer);
			ResetUpdatingStates();
			await UpdateCIMAsync(renderer, operationName);
		}

		private async Task SetContainerSymbol(DotDensityChartItemContainer container, CIMSymbolReference symbolRef, CIMDotDensityRenderer renderer)
		{
			container.SymbolReferenceXml = XmlUtil.ToXml(symbolRef);
			container.SymbolImage = await PreviewImage(symbolRef);
			if (container.ContainerType == DotDensityChartItemType.ExclusionContainer)
				renderer.ExclusionSymbol = symbolRef;
		}

		private async Task<ImageSource> PreviewImage(CIMSymbolReference symbolRef)
		{
			var featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;
			var preview = await MappingModule.GeneratePreviewBufferFromSymbol(symbolRef, new PatchShapeArgs(), featureRendererInfo.UsesRealWorldSymbolSizes,
				Utilities.GetColorManagementSettingsFromActiveView(), SelectedLayer.Transparency, Progressor.None);
			return preview == null || preview.GetSize() == 0 ? null : BitmapUtil.CreateBitmapFromBuffer(preview.GetBuffer(), preview.GetSize());
		}

		#endregion

		#region ISymbologyUpdateColorCallback

		/// <summary>The color menu opens on a row's symbol: it shows the row's color.</summary>
		public async void SetSelectedColor(object sender, RoutedEventArgs e)
		{
			_colorTargetContainer = null;
			if (sender is not ContextMenu contextMenu || !ViewModelInitialized || contextMenu.Items.Count < 1 || contextMenu.Items[0] is not ColorPalette colorPalette)
				return;
			if (ReloadColorPalette())
				await RefreshColorPalette();
			else if (!colorPalette.IsLoaded)
				return;
			colorPalette.SelectedColor = null;
			_colorTargetContainer = (contextMenu.PlacementTarget as FrameworkElement)?.DataContext as DotDensityChartItemContainer;
			if (string.IsNullOrEmpty(_colorTargetContainer?.SymbolReferenceXml))
				return;
			colorPalette.SelectedColor = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(_colorTargetContainer.SymbolReferenceXml, false)?.Symbol?.GetColor();
		}

		public void ResetSelectedColor(object sender, RoutedEventArgs e)
		{
			if (sender is ContextMenu contextMenu && contextMenu.Items.Count > 0 && contextMenu.Items[0] is ColorPalette colorPalette)
				colorPalette.SelectedColor = null;
			_colorTargetContainer = null;
		}

		/// <summary>A color was picked for the row the menu opened on: its symbol takes it.</summary>
		public async void SelectedColorChanged(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			var container = _colorTargetContainer;
			_colorTargetContainer = null;
			if (sender is not ColorPalette colorPalette || colorPalette.SelectedColor == null || container == null || !ViewModelInitialized)
				return;
			if (colorPalette.Parent is ContextMenu contextMenu)
				contextMenu.IsOpen = false;
			var symbolRef = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(container.SymbolReferenceXml, false);
			if (symbolRef?.Symbol == null)
				return;
			symbolRef.Symbol.SetColor(colorPalette.SelectedColor);
			var renderer = await GetDotDensityRenderer("DotDensitySymbolizerViewModel - SelectedColorChanged");
			await SetContainerSymbol(container, symbolRef, renderer);
			await UpdateRendererSymbols(FieldContainers(), renderer);
			await UpdateCIMAsync(renderer, SymbolizerRes.DotDensitySymbolColorOperationMessage);
		}

		#endregion

		#region ISymbolPatchUpdatedCallback

		/// <summary>The engine drew the exclusion row's patch anew: the row shows the layer's legend patch.</summary>
		void ISymbolPatchUpdatedCallback.OnUpdated(int[] legendGroupIndexes, int[] legendClassIndexes, string identifier)
		{
			var exclusionContainer = DotDensityContainerCollection.FirstOrDefaultEx(x => x.ContainerType == DotDensityChartItemType.ExclusionContainer);
			var legendGroups = SelectedLayer.LegendGroups;
			if (exclusionContainer == null || legendGroups.Count < 2 || legendGroups[1].LegendClasses.Count < 1)
				return;
			exclusionContainer.SymbolImage = legendGroups[1].LegendClasses[0].GetPatchForColorSettings(Utilities.GetColorManagementSettingsFromActiveView());
		}

		#endregion

		#region IUnitHandler

		/// <summary>The dot size is shown again in the new unit; its value does not change.</summary>
		public void UnitChanged()
		{
			NotifyPropertyChanged(nameof(DotSize));
		}

		#endregion
	}
}
