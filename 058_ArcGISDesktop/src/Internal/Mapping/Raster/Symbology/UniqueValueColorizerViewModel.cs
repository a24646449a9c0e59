/*
 * Applies user edits from a grouped data grid of unique-value rows to a raster layer's
 * unique-value colorizer: drag-and-drop reordering, the default color toggle, the no-data color,
 * opening the symbol picker, and per-class visibility. Each edit that changes the colorizer reads
 * the layer's current colorizer, clones it with CloneColorizerAsync, changes the clone, assigns it
 * to rasterLayer.Colorizer and then passes the old and new colorizers to UpdateColorizerAsync.
 * Grid rows are matched to colorizer classes by position: a group's index in the default
 * collection view's Groups is used as the colorizer group index, and a row's position inside that
 * view group is used as the class index. Edits reach the right class only while the view's
 * grouping and order line up with the colorizer's Groups and Classes arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Data;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
	internal partial class UniqueValueColorizerViewModel : ColorizerViewModelBase, ISymbolApply
	{
		#region Methods

		/// <summary>
		/// Expects sender to be a tuple of the dragged rows and the row they are dropped after. It
		/// moves those rows in UniqueValuesCollection and moves the matching classes in a cloned
		/// colorizer. Failures are traced and reported through the content provider flags with the
		/// drag-and-drop error resource, and the finally block always turns the loading flag off.
		/// </summary>
		internal async Task DragDrop(object sender)
		{
			try
			{
				// SymbolImageClicked clears _enableDragdrop before it opens the symbol picker, so
				// a drop that arrives while it is cleared is ignored.
				if (sender == null || !_enableDragdrop)
				{
					await Task.FromResult(0);
					return;
				}

				Tuple<List<UniqueValueContainer>, UniqueValueContainer> source2Target = sender as Tuple<List<UniqueValueContainer>, UniqueValueContainer>;
				if (source2Target == null)
				{
					await Task.FromResult(0);
					return;
				}

				List<UniqueValueContainer> itemsToDropBefore = source2Target.Item1;
				UniqueValueContainer itemToDropAfter = source2Target.Item2;

				if (itemsToDropBefore == null || itemsToDropBefore.Count == 0 || itemToDropAfter == null)
				{
					await Task.FromResult(0);
					return;
				}

				IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
				if (rasterLayer == null)
				{
					throw new Exception(@"DragDrop : SelectedLayer is not a raster layer");
				}

				CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
				CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
				if (uniqueValueColorizer == null)
				{
					throw new Exception(@"DragDrop : Unique value symbolizer is null");
				}

				//Clone after null check
				CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

				// This grouped default view is the one whose group indices are used as colorizer
				// group indices below.
				ICollectionView collectionView = CollectionViewSource.GetDefaultView(UniqueValuesCollection);

				if (collectionView == null)
				{
					throw new Exception(@"DragDrop : CollectionViewSource.GetDefaultView returned null");
				}

				// Sorting by collection position keeps the dragged rows in their on-screen order,
				// whatever order they were selected in. For example, rows selected at indices 5
				// and then 2 become [2, 5], so row 2 still comes before row 5 after the drop.
				List<int> oldIndices = new List<int>();
				foreach (UniqueValueContainer uniqueValueContainer in source2Target.Item1)
				{
					oldIndices.Add(UniqueValuesCollection.IndexOf(uniqueValueContainer));
				}
				oldIndices.Sort();

				List<UniqueValueContainer> sortedContainersToDropBefore = new List<UniqueValueContainer>();
				foreach (var index in oldIndices)
				{
					sortedContainersToDropBefore.Add(UniqueValuesCollection[index]);
				}
				//end sorted index

				List<Tuple<int, CIMRasterUniqueValueClass>> groupIndexAndClasses = new List<Tuple<int, CIMRasterUniqueValueClass>>();
				Tuple<int, CIMRasterUniqueValueClass> itemToDropAfterTuple = null;
				// The colorizer classes are taken from the uncloned colorizer, indexed by view
				// group and by position in that group. The rebuild loop below matches and removes
				// them by reference in lists copied from that same colorizer.
				for (int groupIndex = 0; groupIndex < collectionView.Groups.Count; groupIndex++)
				{
					if (!(collectionView.Groups[groupIndex] is CollectionViewGroup group))
					{
						throw new Exception(@"DragDrop : CollectionViewGroup is null");
					}
					foreach (UniqueValueContainer containerToDropBefore in sortedContainersToDropBefore)
					{
						if (group.Items.Contains(containerToDropBefore))
						{
							groupIndexAndClasses.Add(new Tuple<int, CIMRasterUniqueValueClass>(groupIndex, uniqueValueColorizer.Groups[groupIndex].Classes[group.Items.IndexOf(containerToDropBefore)]));
						}
					}

					if (group.Items.Contains(itemToDropAfter))
					{
						itemToDropAfterTuple = new Tuple<int, CIMRasterUniqueValueClass>(groupIndex, uniqueValueColorizer.Groups[groupIndex].Classes[group.Items.IndexOf(itemToDropAfter)]);
					}
				}

				// If the target row is in no view group, nothing has been changed yet, so
				// returning here leaves the grid and the colorizer as they were.
				if (itemToDropAfterTuple == null)
				{
					return;
				}

				// All dragged rows are removed before the target's index is read, so the insert
				// position reflects the shortened list. For example, dragging A onto C in
				// [A,B,C,D] gives [B,C,D], C is at 1, the insert goes at 2, and the result is
				// [B,C,A,D].
				foreach (UniqueValueContainer uniqueValueContainer in sortedContainersToDropBefore)
				{
					UniqueValuesCollection.Remove(uniqueValueContainer);
				}

				int insertIndex = UniqueValuesCollection.IndexOf(itemToDropAfter) + 1;

				foreach (UniqueValueContainer uniqueValueContainer in sortedContainersToDropBefore)
				{
					UniqueValuesCollection.Insert(insertIndex++, uniqueValueContainer);
				}

				//Reset sort order
				ValuesColumnSortAscending = null;
				LabelColumnSortAscending = null;
				SymbolColumnFlipped = null;

				//Update selection
				SelectedUniqueValue = sortedContainersToDropBefore[0];
				collectionView.MoveCurrentTo(sortedContainersToDropBefore[0]);

				// HeadingsForMove is rebuilt to hold the names of groups that contain none of the
				// moved rows, leaving out the default-value heading and empty names.
				HeadingsForMove.Clear();
				SelectedUniqueValues.Clear();
				List<string> headings = new List<string>();
				headings.Add(SymbolizerRes.UniqueValueDefaultValue);

				foreach (UniqueValueContainer uniqueValueContainer in sortedContainersToDropBefore)
				{
					if (!headings.Contains(uniqueValueContainer.Heading))
					{
						headings.Add(uniqueValueContainer.Heading);
					}

					uniqueValueContainer.IsSelected = true;
					SelectedUniqueValues.Add(uniqueValueContainer);
				}

				foreach (object groupItem in collectionView.Groups)
				{
					string headingForMove = ((CollectionViewGroup)groupItem).Name as string;
					if (!String.IsNullOrEmpty(headingForMove) && !headings.Contains(headingForMove))
					{
						HeadingsForMove.Add(headingForMove);
					}
				}

				SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);

				List<CIMRasterUniqueValueGroup> groups = new List<CIMRasterUniqueValueGroup>();
				// Each colorizer group loses the dragged classes it held. Only the target's group
				// receives every dragged class, from any group, right after the target class, so
				// rows dragged across groups end up in the target's group. Example: group 0
				// [a,b,c] and group 1 [d,e], dragging b and d onto e, gives group 0 [a,c] and
				// group 1 [e,b,d].
				for (int groupIndex = 0; groupIndex < uniqueValueColorizer.Groups.Length; groupIndex++)
				{
					//combine the groups to move int groups[groupIndex]
					List<CIMRasterUniqueValueClass> groupClasses = uniqueValueColorizer.Groups[groupIndex].Classes.ToList();

					//Find the items to move for group groups[groupIndex]
					List<Tuple<int, CIMRasterUniqueValueClass>> itemsToMove = groupIndexAndClasses.FindAll((val) => val.Item1 == groupIndex);
					if (itemsToMove == null)
					{
						itemsToMove = new List<Tuple<int, CIMRasterUniqueValueClass>>();
					}

					//remove them from the collection
					foreach (var itemToMove in itemsToMove)
					{
						groupClasses.Remove(itemToMove.Item2);
					}

					//insert them after my new location
					int insertIter = groupClasses.IndexOf(itemToDropAfterTuple.Item2) + 1;
					if (itemToDropAfterTuple.Item1 == groupIndex)
					{
						foreach (var itemToMove in groupIndexAndClasses)
						{
							groupClasses.Insert(insertIter++, itemToMove.Item2);
						}
					}

					//Add to group
					CIMRasterUniqueValueGroup newGroupClass = new CIMRasterUniqueValueGroup();
					newGroupClass.Classes = groupClasses.ToArray();
					newGroupClass.Heading = uniqueValueColorizer.Groups[groupIndex].Heading;
					groups.Add(newGroupClass);
				}

				//add the groups back to the symbolizer
				newUniqueValueSymbolizer.Groups = groups.ToArray();

				//Apply the colorizer
				rasterLayer.Colorizer = newUniqueValueSymbolizer;
				await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
			}
			catch (Exception exc)
			{
				Trace.WriteLine(@"--- Symbology dock pane : begin ---");
				Trace.WriteLine(exc.Message);
				Trace.WriteLine(@"--- Symbology dock pane : end ---");

				// Drag-and-drop errors go to the content provider flags as well as the trace, so
				// the pane can show the error resource text.
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, true, RasterLayerRes.ErrorDragAndDropSelectedValues, false);
			}
			finally
			{
				SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, false);
			}
		}

		#region Command Handlers
		public ICommand EditCellLabelCmd => _editCellLabelCmd;
		/// <summary>
		/// Starts editing column index 2 of the selected cell, and only when exactly one row is
		/// selected.
		/// </summary>
		internal void EditCellLabel(object sender)
		{
			if (!CanEditCellLabel())
				return;
			DataGridUtilities.BeginEditingSelectedCell(sender, 2);
		}

		internal bool CanEditCellLabel()
		{
			if (!IsDataGridInitialized() || SelectedUniqueValues.Count != 1)
			{
				return false;
			}
			return true;
		}

		public ICommand EditCellSymbolCmd => _editCellSymbolCmd;

		/// <summary>
		/// Opens the symbol picker when at least one row is selected and the layer belongs to a
		/// map.
		/// </summary>
		internal async Task EditCellSymbol(object sender)
		{
			if (sender == null || !CanEditCellSymbol())
				return;
			await ShowSymbolPicker();
		}

		internal bool CanEditCellSymbol()
		{
			if (!IsDataGridInitialized() || SelectedUniqueValues == null || SelectedUniqueValues.Count == 0 || SelectedLayer == null || SelectedLayer.Map == null)
			{
				return false;
			}
			return true;
		}

		public ICommand ShowDefaultCmd => _showDefaultCmd;
		/// <summary>
		/// Copies UseDefaultSymbol into the clone's UseDefaultColor. Turning it on without an
		/// existing DefaultColor adds a black color with Alpha 100. Errors here are only traced and
		/// no content provider flags are set.
		/// </summary>
		internal async Task ShowDefault()
		{
			try
			{
				if (!ViewModelInitialized)
				{
					await Task.FromResult(0);
					return;
				}

				IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
				if (rasterLayer == null)
				{
					throw new Exception(@"ShowDefault : SelectedLayer is not a raster layer");
				}

				CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
				CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
				if (uniqueValueColorizer == null)
				{
					throw new Exception(@"ShowDefault : Unique value symbolizer is null");
				}

				//Clone after null check
				CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

				newUniqueValueSymbolizer.UseDefaultColor = UseDefaultSymbol;
				if (newUniqueValueSymbolizer.UseDefaultColor && newUniqueValueSymbolizer.DefaultColor == null)
				{
					newUniqueValueSymbolizer.DefaultColor = new CIMRGBColor() { R = 0, G = 0, B = 0, Alpha = 100 };
				}

				//Apply the colorizer
				rasterLayer.Colorizer = newUniqueValueSymbolizer;
				await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
			}
			catch (Exception exc)
			{
				Trace.WriteLine(@"--- Symbology dock pane : begin ---");
				Trace.WriteLine(exc.Message);
				Trace.WriteLine(@"--- Symbology dock pane : end ---");
			}
		}

		public ICommand SymbolImageClickedCmd => _symbolImageClickedCmd;
		/// <summary>
		/// Replaces the whole selection with the clicked row before the picker opens, so the picker
		/// acts on that row alone. In this method _enableDragdrop is set back to true only when an
		/// exception is caught.
		/// </summary>
		internal async Task SymbolImageClicked(object sender)
		{
			try
			{
				UniqueValueContainer clickedItem = sender as UniqueValueContainer;
				if (clickedItem == null || !CanClickSymbolImage())
				{
					await Task.FromResult(0);
					return;
				}

				foreach (UniqueValueContainer item in SelectedUniqueValues)
				{
					item.IsSelected = false;
				}

				SelectedUniqueValues.Clear();
				clickedItem.IsSelected = true;
				SelectedUniqueValues.Add(clickedItem);
				SelectedUniqueValue = clickedItem;
				_enableDragdrop = false;
				await ShowSymbolPicker();
			}
            catch (Exception exc)
            {
				Trace.WriteLine(@"--- Symbology dock pane : begin ---");
				Trace.WriteLine(exc.Message);
				Trace.WriteLine(@"--- Symbology dock pane : end ---");
				_enableDragdrop = true;
            }
            
        }

		internal bool CanClickSymbolImage()
		{
			if (!ViewModelInitialized || UniqueValuesCollection == null || UniqueValuesCollection.Count == 0 || SelectedLayer == null || SelectedLayer.Map == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes the view model's NoDataColor into a cloned colorizer. On failure it sets the
		/// content provider flags with the ErrorMovingSelectedValues resource.
		/// </summary>
		private async Task NoDataColorChanged()
		{
			try
			{
				IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
				if (rasterLayer == null)
				{
					throw new Exception(@"NoDataColorChanged : SelectedLayer is not a raster layer");
				}

				CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
				CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
				if (uniqueValueColorizer == null)
				{
					throw new Exception(@"NoDataColorChanged : Unique value symbolizer is null");
				}

				//Clone after null check
				CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

				ICollectionView collectionView = CollectionViewSource.GetDefaultView(UniqueValuesCollection);
				if (collectionView == null)
				{
					throw new Exception(@"NoDataColorChanged: CollectionViewSource.GetDefaultView returned null");
				}

				newUniqueValueSymbolizer.NoDataColor = NoDataColor;

				//Apply the colorizer
				rasterLayer.Colorizer = newUniqueValueSymbolizer;
				await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
			}
			catch (Exception exc)
			{
				Trace.WriteLine(@"--- Symbology dock pane : begin ---");
				Trace.WriteLine(exc.Message);
				Trace.WriteLine(@"--- Symbology dock pane : end ---");
				SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, true, RasterLayerRes.ErrorMovingSelectedValues, false);
			}
		}

		public ICommand AddAllUniqueValuesCmd => _allAllUniqueValuesCmd;

		/// <summary>
		/// ShowClassVisibilityInContents copies this value into the colorizer. SetProperty raises
		/// the change notification.
		/// </summary>
		public bool ShowClassVisibility
		{
			get { return _showClassVisibility; }
			set
			{
				SetProperty(ref _showClassVisibility, value, () => ShowClassVisibility);
			}
		}

		public ICommand VisibilityToggleCmd => _visibilityToggleCmd;
		public ICommand VisibilityToggleSelectedCmd => _visibilityToggleSelectedCmd;
		public ICommand VisibilityToggleAllCmd => _visibilityToggleAllCmd;
		public ICommand ShowClassVisibilityInContentsCmd => _showClassVisibilityInContentsCmd;

		#endregion Command Handlers
		/// <summary>
		/// When UseDefaultSymbol is off, the last row is left out, so the final entry of
		/// UniqueValuesCollection is taken to be the default-value row. For example, 4 rows with
		/// the default off return the first 3.
		/// </summary>
		private IEnumerable<UniqueValueContainer> GetShownUVCollection()
		{
			int skipAmount = UseDefaultSymbol ? 0 : 1;

			return UniqueValuesCollection.SkipLast(skipAmount);
		}

		/// <summary>
		/// The default view is fetched through Utilities.RunOnUIThread, so callers on any thread
		/// get the view from the UI thread.
		/// </summary>
		private ICollectionView GetCollectionView()
		{
			return Utilities.RunOnUIThread(() => CollectionViewSource.GetDefaultView(UniqueValuesCollection));
		}

		/// <summary>
		/// Sets IsVisible on every row, or only on selected rows, whose value differs from
		/// isVisible. It walks the grouped view under _uniqueValueCollectionLock. For each change
		/// it records, in parallel lists, the group index, the index within the group, and the old
		/// and new visibility. Example: isVisible true over group 0 rows [true,false,false] records
		/// (0,1) and (0,2).
		/// </summary>
		private void UpdateVisibilityHelper(bool isVisible, 
			bool onlySelected, 
			out List<int> groupIndices, 
			out List<int> classIndices,
			out List<bool> oldVisibility,
			out List<bool> newVisibility)
		{
			groupIndices = new List<int>();
			classIndices = new List<int>();
			oldVisibility = new List<bool>();
			newVisibility = new List<bool>();

			ICollectionView collectionView = GetCollectionView();
			if (collectionView == null)
			{
				return;
			}

			lock (_uniqueValueCollectionLock)
			{
				for (int groupIndex = 0; groupIndex < collectionView.Groups.Count; groupIndex++)
				{
					CollectionViewGroup group = collectionView.Groups[groupIndex] as CollectionViewGroup;
					for (int itemIndex = 0; itemIndex < group.ItemCount; itemIndex++)
					{
						UniqueValueContainer item = group.Items[itemIndex] as UniqueValueContainer;
						if (item == null)
						{
							continue;
						}
						if (!onlySelected || item.IsSelected)
						{
							if (item.IsVisible != isVisible)
							{
								groupIndices.Add(groupIndex);
								classIndices.Add(itemIndex);
								oldVisibility.Add(item.IsVisible);
								item.IsVisible = isVisible;
								newVisibility.Add(isVisible);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Flips the clicked row's visibility, finds the row's group and position in the view, and
		/// writes the new value to the matching class in a cloned colorizer.
		/// </summary>
		internal async void OnVisibilityCheckBoxClick(object sender)
		{
			UniqueValueContainer item = sender as UniqueValueContainer;
			if (item == null)
			{
				return;
			}
			bool isChecked = !item.IsVisible;

			List<int> groupIndices = new List<int>();
			List<int> classIndices = new List<int>();
			List<bool> oldVisibility = new List<bool>(1)
			{
				!isChecked
			};
			List<bool> newVisibility = new List<bool>(1)
			{
				isChecked
			};
			item.IsVisible = isChecked;

			FindViewModelInDataGrid(item, out int groupIndex, out int classIndex);

			groupIndices.Add(groupIndex);
			classIndices.Add(classIndex);

			// Raised after the row changes, so anything bound to AllVisible reads the new state.
			NotifyPropertyChanged(nameof(AllVisible));

			// The loading flag is turned on before the colorizer is read and cloned.
			SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);
			//update the raster layer colorizer
			IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
			if (rasterLayer == null)
			{
				return;
			}
			//get the colorizer
			CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
			CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
			if (uniqueValueColorizer == null)
				return;

			//Clone after null check
			CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

			// A view group index at or past the colorizer's group count means the row has no
			// class, so it is treated as the default-value row. In that case the colorizer's
			// IsDefaultColorVisible is flipped, and only when UseDefaultColor is on.
			if (newUniqueValueSymbolizer.Groups.Length <= groupIndex)
			{
				//Unique value
				if (newUniqueValueSymbolizer.UseDefaultColor)
				{
					newUniqueValueSymbolizer.IsDefaultColorVisible = !newUniqueValueSymbolizer.IsDefaultColorVisible;
				}
			}
			else
			{
				newUniqueValueSymbolizer.Groups[groupIndex].Classes[classIndex].Visible = isChecked;
			}

			rasterLayer.Colorizer = newUniqueValueSymbolizer;
			await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
		}

		/// <summary>
		/// Sets every row and every class in every group to the inverse of AllVisible. The default
		/// color's visibility follows the same value when UseDefaultColor is on.
		/// </summary>
		internal async void OnVisibilityToggleAll()
		{
			bool newVisibilityValue = !AllVisible;
			UpdateVisibilityHelper(newVisibilityValue, false, out _, out _, out _, out _);

			NotifyPropertyChanged(nameof(AllVisible));

			SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);
			//update the raster layer colorizer
			IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
			if (rasterLayer == null)
			{
				return;
			}
			//get the colorizer
			CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
			CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
			if (uniqueValueColorizer == null)
				return;

			//Clone after null check
			CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

			for (int groupIndex = 0; groupIndex < newUniqueValueSymbolizer.Groups.Length; groupIndex++)
			{
				for (int classIndex = 0; classIndex < newUniqueValueSymbolizer.Groups[groupIndex].Classes.Length; classIndex++)
				{
					newUniqueValueSymbolizer.Groups[groupIndex].Classes[classIndex].Visible = newVisibilityValue;
				}
			}

			if (newUniqueValueSymbolizer.UseDefaultColor)
			{
				newUniqueValueSymbolizer.IsDefaultColorVisible = newVisibilityValue;
			}

			rasterLayer.Colorizer = newUniqueValueSymbolizer;
			await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
		}

		/// <summary>
		/// With a bool argument, the command is enabled only if some selected row's visibility
		/// differs from it. A null or non-bool argument always enables it.
		/// </summary>
		private bool CanVisibilityToggleSelected(object sender)
		{
			bool? isChecked = sender as bool?;
			if (isChecked == null)
			{
				return true;
			}

			return SelectedUniqueValues.Any(p => p.IsVisible != isChecked.GetValueOrDefault());
		}

		/// <summary>
		/// Without a bool argument, the selected rows become visible if none of them are visible,
		/// and hidden otherwise. For example, a selection of [hidden, visible] has a visible row,
		/// so all selected rows are hidden. Only the rows that actually changed are then written to
		/// the cloned colorizer.
		/// </summary>
		internal async void OnVisibilityToggleSelected(object sender)
		{
			bool? isChecked = sender as bool?;
			if (isChecked == null)
			{
				isChecked = !SelectedUniqueValues.Any(p => p.IsVisible);
			}

			UpdateVisibilityHelper(isChecked.Value, true, out List<int> groupIndices, out List<int> classIndices, out _, out List<bool> newVisibility);

			NotifyPropertyChanged(nameof(AllVisible));

			SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);
			//update the raster layer colorizer
			IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
			if (rasterLayer == null)
			{
				return;
			}
			//get the colorizer
			CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
			CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
			if (uniqueValueColorizer == null)
				return;

			//Clone after null check
			CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

			for (int i = 0; i < groupIndices.Count; i++)
			{
				int groupIndex = groupIndices[i];
				int classIndex = classIndices[i];

				// Each recorded change that falls past the colorizer's groups flips
				// IsDefaultColorVisible once.
				if (newUniqueValueSymbolizer.Groups.Length <= groupIndex)
				{
					//Unique value
					if (newUniqueValueSymbolizer.UseDefaultColor)
					{
						newUniqueValueSymbolizer.IsDefaultColorVisible = !newUniqueValueSymbolizer.IsDefaultColorVisible;
					}
				}
				else
				{
					newUniqueValueSymbolizer.Groups[groupIndex].Classes[classIndex].Visible = newVisibility[i];
				}
			}

			rasterLayer.Colorizer = newUniqueValueSymbolizer;
			await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
		}

		/// <summary>
		/// Returns the view group index and the position of the first group that contains the row.
		/// Both are -1, with a false result, when there is no view or no group holds the row.
		/// </summary>
		private bool FindViewModelInDataGrid(UniqueValueContainer uniqueValueContainer,
			out int groupIndexToUpdate,
			out int classIndexToUpdate)
		{
			groupIndexToUpdate = classIndexToUpdate = -1;

			ICollectionView collectionView = GetCollectionView();
			if (collectionView == null)
			{
				return false;
			}
			foreach (CollectionViewGroup group in collectionView.Groups)
			{
				if (group != null && group.Items.Contains(uniqueValueContainer))
				{
					groupIndexToUpdate = collectionView.Groups.IndexOf(group);
					classIndexToUpdate = group.Items.IndexOf(uniqueValueContainer);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Copies ShowClassVisibility into a cloned colorizer and applies it to the layer.
		/// </summary>
		internal async void ShowClassVisibilityInContents()
		{
			SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);
			//update the raster layer colorizer
			IInternalBasicRasterLayer rasterLayer = SelectedLayer as IInternalBasicRasterLayer;
			if (rasterLayer == null)
			{
				return;
			}
			//get the colorizer
			CIMRasterColorizer colorizer = await rasterLayer.GetColorizerAsync(false);
			CIMRasterUniqueValueColorizer uniqueValueColorizer = colorizer as CIMRasterUniqueValueColorizer;
			if (uniqueValueColorizer == null)
				return;
			CIMRasterUniqueValueColorizer newUniqueValueSymbolizer = await this.CloneColorizerAsync(uniqueValueColorizer);

			newUniqueValueSymbolizer.ShowClassVisibility = ShowClassVisibility;

			rasterLayer.Colorizer = newUniqueValueSymbolizer;
			await UpdateColorizerAsync(uniqueValueColorizer, newUniqueValueSymbolizer);
		}
		#endregion
	}
}
