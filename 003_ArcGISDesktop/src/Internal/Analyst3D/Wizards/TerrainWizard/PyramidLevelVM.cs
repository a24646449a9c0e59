/*
 * Backs one row of the terrain wizard's pyramid level list, holding editable copies of a level's
 * window size or Z tolerance and its scale denominator next to the neighbouring levels.
 * UpdateValues loads a level and its neighbours and resets the editable fields without reporting
 * an edit. A user edit through a public setter is passed to the parent PyramidLevelsDefinitionVM
 * only when the values differ from the stored level. The neighbours give the allowed ranges, and
 * IDataErrorInfo checks the window size against limits read from the parent.
 */
using System.ComponentModel;
using System.Globalization;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
	internal class PyramidLevelVM : PropertyChangedBase, IDataErrorInfo
	{
		/// <summary>
		/// Gap kept between the tolerances of adjacent levels; a previous tolerance of 2.5 gives a
		/// minimum of 2.51 here.
		/// </summary>
		private const double PyramidLevelPrecision = 0.01;

		private double _editableWindowSizeOrZTolerance;
		private int _editableScaleDenominator;

		private readonly PyramidLevelsDefinitionVM _parent;

		public PyramidLevelVM(
			int levelNumber, TerrainPyramidType pyramidType, PyramidLevelsDefinitionVM parent,
			PyramidLevel pyramidLevel, PyramidLevel prevLevel, PyramidLevel nextLevel)
		{
			_parent = parent;
			PyramidType = pyramidType;
			UpdateValues(levelNumber, pyramidLevel, prevLevel, nextLevel);
		}

		public TerrainPyramidType PyramidType { get; init; }

		private int _levelNumber;

		public int LevelNumber
		{
			get => _levelNumber;
			private set => SetProperty(ref _levelNumber, value);
		}

		private PyramidLevel _pyramidLevel;

		public PyramidLevel PyramidLevel
		{
			get => _pyramidLevel;
			set => SetProperty(ref _pyramidLevel, value);
		}

		private PyramidLevel _prevLevel;

		public PyramidLevel PrevLevel
		{
			get => _prevLevel;
			set
			{
				// The previous level feeds the derived tolerance and scale bounds, so those
				// bindings are refreshed only when the reference actually changes.
				if (SetProperty(ref _prevLevel, value))
				{
					NotifyPropertyChanged(nameof(PrevLevelTolerance));
					NotifyPropertyChanged(nameof(MinToleranceValue));
					NotifyPropertyChanged(nameof(PrevLevelDenominator));
					NotifyPropertyChanged(nameof(MinScaleDenominatorValue));
				}
			}
		}

		private PyramidLevel _nextLevel;

		public PyramidLevel NextLevel
		{
			get => _nextLevel;
			set
			{
				if (SetProperty(ref _nextLevel, value))
				{
					NotifyPropertyChanged(nameof(NextLevelTolerance));
					NotifyPropertyChanged(nameof(MaxToleranceValue));
					NotifyPropertyChanged(nameof(NextLevelDenominator));
					NotifyPropertyChanged(nameof(MaxScaleDenominatorValue));
				}
			}
		}

		public double EditableWindowSizeOrZTolerance
		{
			get => _editableWindowSizeOrZTolerance;
			set
			{
				if (UpdateToleranceWithoutCallingOnValuesEdited(value))
				{
					OnValuesEdited();
				}
			}
		}

		/// <summary>
		/// Sets the field and refreshes DisplayedTolerance but does not notify the parent, so
		/// UpdateValues can reload values without them counting as a user edit. Returns false when
		/// the value is unchanged, which also stops the public setter from reporting an edit.
		/// </summary>
		private bool UpdateToleranceWithoutCallingOnValuesEdited(double value)
		{
			if (!SetProperty(ref _editableWindowSizeOrZTolerance, value, nameof(EditableWindowSizeOrZTolerance)))
				return false;

			NotifyPropertyChanged(nameof(DisplayedTolerance));
			return true;
		}

		public int EditableScaleDenominator
		{
			get => _editableScaleDenominator;
			set
			{
				if (UpdateScaleWithoutCallingOnValuesEdited(value))
				{
					OnValuesEdited();
				}
			}
		}

		private bool UpdateScaleWithoutCallingOnValuesEdited(int value)
		{
			if (!SetProperty(ref _editableScaleDenominator, value, nameof(EditableScaleDenominator)))
				return false;

			NotifyPropertyChanged(nameof(DisplayedScale));
			return true;
		}

		public double? PrevLevelTolerance => PrevLevel?.WindowSizeOrZTolerance;
		public double? NextLevelTolerance => NextLevel?.WindowSizeOrZTolerance;
		public int? PrevLevelDenominator => PrevLevel?.ScaleDenominator;
		public int? NextLevelDenominator => NextLevel?.ScaleDenominator;

		public void UpdateValues(int levelNumber, PyramidLevel pyramidLevel, PyramidLevel prevLevel, PyramidLevel nextLevel)
		{
			LevelNumber = levelNumber;
			PyramidLevel = pyramidLevel;
			PrevLevel = prevLevel;
			NextLevel = nextLevel;

			// With no stored level these reset to 0, and a generated row then shows its label text
			// instead of the number.
			UpdateToleranceWithoutCallingOnValuesEdited(PyramidLevel?.WindowSizeOrZTolerance ?? 0);
			UpdateScaleWithoutCallingOnValuesEdited(PyramidLevel?.ScaleDenominator ?? 0);

			// ReSharper disable once ExplicitCallerInfoArgument
			NotifyPropertyChanged(nameof(IsGeneratedLevel));
			// ReSharper disable once ExplicitCallerInfoArgument
			NotifyPropertyChanged(nameof(IsFullResolution));
			// ReSharper disable once ExplicitCallerInfoArgument
			NotifyPropertyChanged(nameof(IsOverview));
		}

		/// <summary>
		/// A row with no stored level is a generated one: it is full resolution when it has no
		/// previous level and overview when it has no next level. When both are missing, the full
		/// resolution text wins in the display properties.
		/// </summary>
		public bool IsGeneratedLevel => PyramidLevel is null;
		public bool IsFullResolution => IsGeneratedLevel && PrevLevel is null;
		public bool IsOverview => IsGeneratedLevel && NextLevel is null;

		public string DisplayedTolerance
		{
			get
			{
				if (IsFullResolution)
					return LocalResources.TerrainWizard.FullResolution;
				if (IsOverview)
					return LocalResources.TerrainWizard.Overview;
				return EditableWindowSizeOrZTolerance.ToString(CultureInfo.CurrentCulture);
			}
		}

		public string DisplayedScale
		{
			get
			{
				if (IsFullResolution)
					return LocalResources.TerrainWizard.OneToOneScale;
				if (IsOverview)
					return LocalResources.TerrainWizard.FullExtent;
				// N0 adds the current culture's group separators and no decimals, so 25000 shows
				// as "1:25,000" under en-US.
				return $"1:{EditableScaleDenominator:N0}";
			}
		}

		/// <summary>
		/// Keeps a level strictly between its neighbours: a previous denominator of 10000 and a
		/// next of 50000 allow 10001 to 49999. A missing neighbour falls back to 1 or int.MaxValue.
		/// </summary>
		public int MinScaleDenominatorValue => !PrevLevelDenominator.HasValue ? 1 : PrevLevelDenominator.Value + 1;
		public int MaxScaleDenominatorValue => !NextLevelDenominator.HasValue ? int.MaxValue : NextLevelDenominator.Value - 1;
		public double MinToleranceValue => !PrevLevelTolerance.HasValue ? PyramidLevelPrecision : PrevLevelTolerance.Value + PyramidLevelPrecision;
		public double MaxToleranceValue => !NextLevelTolerance.HasValue ? double.MaxValue : NextLevelTolerance.Value - PyramidLevelPrecision;

		private void OnValuesEdited()
		{
			double editableTolerance = EditableWindowSizeOrZTolerance;

			// When PyramidLevel is null, both comparisons against the null nullable are true, so
			// edits to generated rows are always forwarded.
			if (editableTolerance != PyramidLevel?.WindowSizeOrZTolerance ||
			    EditableScaleDenominator != PyramidLevel?.ScaleDenominator)
			{
				_parent.OnPyramidLevelEdited(LevelNumber, EditableWindowSizeOrZTolerance, EditableScaleDenominator);
			}
		}

		string IDataErrorInfo.Error => "";
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				if (columnName == nameof(EditableWindowSizeOrZTolerance))
				{
					// Ignore validation if editing the Z tolerance pyramid.
					if (PyramidType == TerrainPyramidType.ZTolerance)
					{
						return "";
					}

					// These limits come from the parent, not from the neighbour-based Min and Max
					// properties above.
					double minValue = _parent.MinTolerance;
					double maxValue = _parent.MaxTolerance;
					if (EditableWindowSizeOrZTolerance < minValue)
					{
						return LocalResources.TerrainWizard.Validation_WindowSizeTooSmall;
					}
					else if (EditableWindowSizeOrZTolerance > maxValue)
					{
						return string.Format(LocalResources.TerrainWizard.Validation_WindowSizeTooLarge, maxValue);
					}

					return "";
				}

				// Only the window size column is validated; every other column reports no error.
				return "";
			}
		}
	}
}
