/*
 * Lets the user choose a final-score range between ScoreTotalMin and 1.0 and pushes it to the site
 * suitability model. Editing ScoreMin or ScoreMax bounds each value against the other and hands
 * SetScoreFilterRangeAsync to a DelayedInvoker. ApplyCmd calls it directly. ResetCmd reloads the
 * model's current range and checks whether the score fields exist. The range is written only while
 * IsFinalScoreFieldExist is true.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels.Criteria;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels
{
	internal class OutputFilterViewModel : SiteSuitabilityViewModelBase
	{
		private double _scoreMin;
		private double _scoreMax;
		private bool _isFinalScoreFieldExist;

		public double ScoreTotalMax { get; } = 1.0;
		/// <summary>
		/// Edits to the range reach the model only through this invoker, never straight from the
		/// setters.
		/// </summary>
		private DelayedInvoker _invoker = new DelayedInvoker(1000);

		public OutputFilterViewModel(SiteSuitabilityViewModel rootViewModel) :
			base(rootViewModel)
		{
		}

		/// <summary>
		/// This property has no initializer and no assignment, so it is always 0.0.
		/// </summary>
		public double ScoreTotalMin { get; }

		public double ScoreMin
		{
			get => _scoreMin;
			set
			{
				// The bounds are ScoreTotalMin and the current ScoreMax. The model is updated only
				// when SetProperty reports a real change.
				var correctedValue = DoubleUtils.GetValueForcedInRange(value, ScoreTotalMin, ScoreMax);
				if (SetProperty(ref _scoreMin, correctedValue, nameof(ScoreMin)))
				{
					UpdateDefinition();
				}
			}
		}

		public double ScoreMax
		{
			get => _scoreMax;
			set
			{
				// The bounds are the current ScoreMin and ScoreTotalMax, which keeps the upper
				// edge at or below 1.0.
				var correctedValue = DoubleUtils.GetValueForcedInRange(value, ScoreMin, ScoreTotalMax);
				if (SetProperty(ref _scoreMax, correctedValue, nameof(ScoreMax)))
				{
					UpdateDefinition();
				}
			}
		}

		public bool IsFinalScoreFieldExist
		{
			get => _isFinalScoreFieldExist;
			set => SetProperty(ref _isFinalScoreFieldExist, value, nameof(IsFinalScoreFieldExist));
		}

		private RelayCommand _applyCmd;
		private RelayCommand _resetCmd;
		/// <summary>
		/// While true, the setters store values without sending them back to the model.
		/// </summary>
		private bool IsSuspended;

		public ICommand ApplyCmd => _applyCmd ??
									(_applyCmd = new RelayCommand(SetScoreFilterRangeAsync, true));

		public ICommand ResetCmd => _resetCmd ??
									(_resetCmd = new RelayCommand(UpdateScoreFilterRangeAsync, true));

		public async Task SetScoreFilterRangeAsync()
		{
			var model = await RootViewModel.RootModel.ValueAsync;

			// Without a final score field this does nothing, even when Apply is pressed.
			if (IsFinalScoreFieldExist)
			{
				await QueuedTaskRun(() =>
				{
					model.SetFinalScoreFilterRange(new FinalScoreFilterRange
					{
						Max = ScoreMax,
						Min = ScoreMin
					});
				});
			}
		}

		public async Task UpdateScoreFilterRangeAsync()
		{
			var model = await RootViewModel.RootModel.ValueAsync;
			bool isFinalScoreExist = false;

			// Clearing the flag first makes Apply do nothing while the queries run. If either
			// query throws, the method returns with the flag still false and the range unchanged.
			IsFinalScoreFieldExist = false;
			FinalScoreFilterRange finalScoreRange;

			try
			{
				finalScoreRange = await model.GetFinalScoreFilterRangeAsync();
				isFinalScoreExist = await model.IsScoreFieldsExistAsync();
			}
			catch (Exception)
			{
				return;
			}

			// Suspended so that loading the model's own range does not queue a write of that same
			// range back to it.
			IsSuspended = true;

			// Min is reset first so Max is not clamped against the old Min; Max is set before
			// Min so Min is clamped against the new Max.
			ScoreMin = ScoreTotalMin;
			ScoreMax = finalScoreRange.Max;
			ScoreMin = finalScoreRange.Min;

			IsFinalScoreFieldExist = isFinalScoreExist;

			IsSuspended = false;
		}

		private void UpdateDefinition()
		{
			if (IsSuspended) return;

			// All edits from either setter end up here.
			_invoker.InvokeTask(SetScoreFilterRangeAsync);
		}
	}
}
