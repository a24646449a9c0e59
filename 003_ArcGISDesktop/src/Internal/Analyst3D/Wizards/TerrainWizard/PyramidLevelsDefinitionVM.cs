using QuaneniaSoftware.Windows.Input;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
	internal class PyramidLevelsDefinitionVM : PropertyChangedBase
	{
		private readonly TerrainWizardViewModel _parent;
		/// <summary>
		/// Holds at least one level at all times. Removal is blocked from emptying the list, and
		/// resets fall back to (1, 1000).
		/// </summary>
		private ImmutableList<PyramidLevel> _pyramidLevels = [new PyramidLevel(1, 1000)];
		public ObservableCollection<PyramidLevelVM> PyramidLevelVMs { get; }

		private bool _hasUserEdits = false;
		private int _resetVersion = 0;
		private PyramidLevelVM _selectedPyramidLevelVM;

		public PyramidLevelsDefinitionVM(TerrainWizardViewModel parent)
		{
			PyramidLevelVMs = [];
			_parent = parent;

			AddLevelCmd = new DelegateCommand<PyramidLevelVM>(AddLevel);
			RemoveLevelCmd = new DelegateCommand<IList<PyramidLevelVM>>(RemoveLevel, CanRemoveLevel);

			UpdateLevelVMs();
		}

		public ImmutableList<PyramidLevel> PyramidLevels
		{
			get => _pyramidLevels;
			private set
			{
				// Count is captured before assignment and compared against the new list.
				bool countDidNotChange = _pyramidLevels.Count == value.Count;
				// Element-wise equality skips assignments that only recreate the same levels,
				// which avoids redundant refreshes and revalidation.
				if (_pyramidLevels.Equals(value) ||
					(countDidNotChange && _pyramidLevels.Select((level, i) => level == value[i]).All(isTrue => isTrue == true)))
					return;

				if (SetProperty(ref _pyramidLevels, value, () => PyramidLevels))
				{
					UpdateLevelVMs();
					// CanRemoveLevel depends only on the level count, so the command is refreshed
					// only when the count changes.
					if (!countDidNotChange)
						RemoveLevelCmd.RaiseCanExecuteChanged();

					_parent.UpdateValidation();
				}
			}
		}

		public PyramidLevelVM SelectedPyramidLevelVM
		{
			get => _selectedPyramidLevelVM;
			set => SetProperty(ref _selectedPyramidLevelVM, value, () => SelectedPyramidLevelVM);
		}

		public bool HasUserEdits
		{
			get => _hasUserEdits;
			private set
			{
				if (value)
					_resetVersion++;
				SetProperty(ref _hasUserEdits, value, () => HasUserEdits);
			}
		}

		/// <summary>
		/// For window size, the minimum is twice the average spacing. Otherwise, or with no
		/// spacing, it is 0.001.
		/// </summary>
		internal double MinTolerance => _parent?.SelectedTerrainPyramidType == TerrainPyramidType.WindowSize && _parent.AveragePointSpacing.HasValue ? _parent.AveragePointSpacing.Value * 2 : 0.001;
		/// <summary>
		/// For window size, the maximum is half the tile size. Example: spacing 1 gives 447 / 2 =
		/// 223.5.
		/// </summary>
		internal double MaxTolerance => _parent?.SelectedTerrainPyramidType == TerrainPyramidType.WindowSize && _parent.AveragePointSpacing.HasValue ? TerrainPyramidCalculator.CalculateTileSize(_parent.AveragePointSpacing.Value) / 2 : double.MaxValue;

		private bool IsRealIndexValid(int realIdx) => realIdx >= 0 && realIdx < PyramidLevels.Count;

		#region PyramidLevels management

		private void UpdateLevelVMs()
		{
			// The underlying PyramidLevels list which is bound to the view is 0-based indexes.
			// The PyramidLevelVMs list has two extra entries - the first entry is a place holder ("overview") for the empty level 0 - NOT bound to the view.  
			// The last entry is also a place holder ("full res") for one level lower - NOT bound to the view.  
			// All of the entries in the list are now enumerable starting at 0

			// so PyramidLevelVM[0] = "Overview" and the viewModel for the first pyramid level;
			// PyramidLevelVM[LAST ITEM] = "Full Res". So if PyramidLevelsVM.Count = 4 then indexes 1 and 2 are the only real, editable ones.

			if (PyramidLevelVMs.Count == PyramidLevels.Count + 2)
			{
				// This will limit the number of items in the observable collection that are actually "new" objects
				// and which ones will trigger a propertyChanged event as well as reuse existing objects so scroll bar and selected grid elements don't get messed up.
				for (var i = 0; i < PyramidLevelVMs.Count; i++)
				{
					var vm = PyramidLevelVMs[i];
					var realIdx = i - 1;
					var ofInterest = IsRealIndexValid(realIdx) ? PyramidLevels[realIdx] : null;
					var prev = IsRealIndexValid(realIdx - 1) ? PyramidLevels[realIdx - 1] : null;
					var next = IsRealIndexValid(realIdx + 1) ? PyramidLevels[realIdx + 1] : null;
					vm.UpdateValues(i, ofInterest, prev, next);
				}
			}
			else
			{
				PyramidLevelVMs.Clear();
				for (var i = 0; i < PyramidLevels.Count + 2; i++)
				{
					var realIdx = i - 1;
					var ofInterest = IsRealIndexValid(realIdx) ? PyramidLevels[realIdx] : null;
					var prev = IsRealIndexValid(realIdx - 1) ? PyramidLevels[realIdx - 1] : null;
					var next = IsRealIndexValid(realIdx + 1) ? PyramidLevels[realIdx + 1] : null;
					PyramidLevelVMs.Add(new PyramidLevelVM(i, _parent.SelectedTerrainPyramidType, this, ofInterest, prev, next));
				}

				// A full rebuild discards every old view model, so the parent is told with null
				// rather than a list.
				_parent.OnPyramidLevelVMsRemoved(null);
				_parent.OnPyramidLevelVMsAddedOrRemoved();
			}
		}

		public void AddLevel(PyramidLevelVM selectedLevelVM)
		{
			PyramidLevel prevLevelOfInterest, nextLevelOfInterest, newPyramidLevel;
			int addAtVisualIndex;
			PyramidLevelVM addedLevelVM;
			// if last one is selected, add one past that.  If full resolution, add one before the first, otherwise add one between the selected and the next.
			if (selectedLevelVM is null || selectedLevelVM.IsOverview || PyramidLevels.Last() == selectedLevelVM.PyramidLevel)
			{
				prevLevelOfInterest = PyramidLevels[PyramidLevels.Count - 1];
				nextLevelOfInterest = null;
				newPyramidLevel = new PyramidLevel(prevLevelOfInterest.WindowSizeOrZTolerance * 2, prevLevelOfInterest.ScaleDenominator * 2);
				addAtVisualIndex = PyramidLevels.Count;
			}
			else if (selectedLevelVM.IsFullResolution)
			{
				prevLevelOfInterest = null;
				nextLevelOfInterest = PyramidLevels[0];

				// Halving an integer denominator truncates. Example: 1 halves to 0, and the level
				// is then rejected.
				newPyramidLevel = new PyramidLevel(nextLevelOfInterest.WindowSizeOrZTolerance / 2, nextLevelOfInterest.ScaleDenominator / 2);
				addAtVisualIndex = 0;
				// stop if the scale denominator becomes 0 or does not change, or the window size becomes 0
				if (newPyramidLevel.ScaleDenominator == 0 || newPyramidLevel.ScaleDenominator == nextLevelOfInterest.ScaleDenominator || newPyramidLevel.WindowSizeOrZTolerance == 0)
					return;
			}

			else
			{
				// IndexOf matches by equality, so identical levels resolve to the first one.
				var idx = PyramidLevels.IndexOf(selectedLevelVM.PyramidLevel);
				if (idx < 0 || idx + 1 >= PyramidLevels.Count)
					return;
				prevLevelOfInterest = PyramidLevels[idx];
				nextLevelOfInterest = PyramidLevels[idx + 1];
				double midWindowSize = prevLevelOfInterest.WindowSizeOrZTolerance + ((nextLevelOfInterest.WindowSizeOrZTolerance - prevLevelOfInterest.WindowSizeOrZTolerance) / 2);
				// Integer midpoint truncates. Example: 1000 and 1001 give 1000, which equals the
				// previous level, so nothing is added.
				int midDenominator = prevLevelOfInterest.ScaleDenominator + ((nextLevelOfInterest.ScaleDenominator - prevLevelOfInterest.ScaleDenominator) / 2);
				newPyramidLevel = new PyramidLevel(midWindowSize, midDenominator);
				addAtVisualIndex = idx + 1;

				if (midDenominator == prevLevelOfInterest.ScaleDenominator || midDenominator == nextLevelOfInterest.ScaleDenominator
					|| midWindowSize == prevLevelOfInterest.WindowSizeOrZTolerance || midWindowSize == nextLevelOfInterest.WindowSizeOrZTolerance)
					return;
			}

			addedLevelVM = new PyramidLevelVM(addAtVisualIndex + 1, _parent.SelectedTerrainPyramidType, this, newPyramidLevel, prevLevelOfInterest, nextLevelOfInterest);
			// The view model is inserted before PyramidLevels is assigned, so the setter sees
			// Count + 2 and reuses it, which keeps it selectable.
			PyramidLevelVMs.Insert(addAtVisualIndex + 1, addedLevelVM);
			PyramidLevels = PyramidLevels.Insert(addAtVisualIndex, newPyramidLevel);
			// assigning PyramidLevels will trigger UpdateLevelVMs via its setter

			SelectedPyramidLevelVM = addedLevelVM;
			HasUserEdits = true;
			_parent.OnPyramidLevelVMsAddedOrRemoved();
		}

		public DelegateCommand<PyramidLevelVM> AddLevelCmd { get; }

		public DelegateCommand<IList<PyramidLevelVM>> RemoveLevelCmd { get; }

		public void RemoveLevel(IList<PyramidLevelVM> selectedLevelVMs)
		{
			if (selectedLevelVMs == null || !CanRemoveLevel(selectedLevelVMs))
				return;

			// Placeholder rows (overview and full resolution) have no level and are never removed.
			var removingVMs = selectedLevelVMs.Where(vm => vm.PyramidLevel != null).ToList();
			var removingPyramidLevels = removingVMs.Select(vm => vm.PyramidLevel).ToList();

			// View models are removed before the levels so the counts match and the setter reuses
			// the remaining ones.
			foreach (var vm in removingVMs)
				PyramidLevelVMs.Remove(vm);

			// RemoveRange removes one matching copy per selected level, so duplicates that remain are kept.
			PyramidLevels = PyramidLevels.RemoveRange(removingPyramidLevels);
			// assigning PyramidLevels will trigger UpdateLevelVMs via its setter
			HasUserEdits = true;
			_parent.OnPyramidLevelVMsRemoved(removingVMs);
			_parent.OnPyramidLevelVMsAddedOrRemoved();
		}

		public bool CanRemoveLevel(IList<PyramidLevelVM> selectedLevelVMs)
		{
			if (selectedLevelVMs == null)
				return false;

			// Cannot delete everything (min required 1)
			return selectedLevelVMs.Count > 0 && selectedLevelVMs.Count < PyramidLevels.Count;
		}

		/// <summary>
		/// This is called back from the PyramidLevelVM when the level of interest is changed by the user
		/// NB the level numbers passed in on the callback ARE NOT zero based indexes
		/// </summary>
		/// <param name="levelNumber"></param>
		/// <param name="windowSizeOrZTolerance"></param>
		/// <param name="scaleDenominator"></param>

		public void OnPyramidLevelEdited(int levelNumber, double windowSizeOrZTolerance, int scaleDenominator)
		{
			// the level number is 1-based
			var idx = levelNumber - 1;
			// SetItem throws when the level number is outside 1..Count.
			PyramidLevels = PyramidLevels.SetItem(idx, new PyramidLevel(windowSizeOrZTolerance, scaleDenominator));
			// assigning PyramidLevels will trigger UpdateLevelVMs via its setter
			HasUserEdits = true;
			_parent.UpdateValidation();
		}

		/// <summary>
		/// This is async void, so callers can't await it. HasUserEdits is cleared only after the
		/// new levels are assigned.
		/// </summary>
		public async void ResetPyramidLevels()
		{
			var version = ++_resetVersion;
			if (_parent.FeatureDataset != null && _parent.SelectedClasses.Count > 0)
			{
				double avgPointSpacing = _parent.AveragePointSpacing ?? 0;
				if (_parent.AveragePointSpacing is not null)
				{
					var levels = await TerrainPyramidCalculator.CalculatePyramidLevels(_parent.FeatureDataset, _parent.SelectedClasses, avgPointSpacing, _parent.SelectedTerrainPyramidType);
					if (version != _resetVersion)
						return;
					// An empty calculation result falls back to the single level (1, 1000).
					PyramidLevels = levels.Count > 0 ? [.. levels] : [new PyramidLevel(1, 1000)];
				}
				else
					PyramidLevels = [new PyramidLevel(1, 1000)];
			}
			else
			{
				PyramidLevels = [new PyramidLevel(1, 1000)];
			}
			HasUserEdits = false;
		}

		public void ResetIfNotEditedByUser()
		{
			// Keeps user-edited levels when inputs change; only untouched levels are recalculated.
			if (!HasUserEdits)
				ResetPyramidLevels();
		}

		internal bool HasSmallWindowSizeError()
		{
			// Window-size bounds only apply to the window-size pyramid type. Z tolerance is never
			// flagged here.
			if (_parent?.SelectedTerrainPyramidType != TerrainPyramidType.WindowSize)
				return false;

			var min = MinTolerance;
			return PyramidLevels.Any(pl => pl.WindowSizeOrZTolerance < min);
		}

		internal bool HasLargeWindowSizeError()
		{
			if (_parent?.SelectedTerrainPyramidType != TerrainPyramidType.WindowSize)
				return false;

			var max = MaxTolerance;
			return PyramidLevels.Any(pl => pl.WindowSizeOrZTolerance > max);
		}

		#endregion
	}
}
