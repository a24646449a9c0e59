/*
 * Holds a signed step value and turns it into a resize request. Changes to ValueInput, whether
 * typed or made by the increase and decrease commands, are copied into one ResizeInfo that lives
 * as long as the view model. The OK and Apply commands pass that object to AnnoService.Resize, and
 * OK then raises OkRequested.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using ArcGIS.Desktop.Aviation.ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.Annotation.Resize
{
	public class SetScaleViewModel : ViewModelBase
	{
		private ResizeInfo _resizeInfo;
		private double _finalResizeVal;
		private double _ValueInput;
		private RelayCommand _increaseSizeCommand;
		private RelayCommand _decreaseSizeCommand;

		public SetScaleViewModel()
		{
			_resizeInfo = new ResizeInfo();
			// Listening to its own change event keeps _resizeInfo in step with ValueInput, however
			// the value gets set.
			PropertyChanged += OnPropertyChanged;
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ValueInput))
			{
				// Example: ValueInput −3 gives SizeChange 3 and PositiveChange false, and 0 also
				// gives PositiveChange false.
				_resizeInfo.SizeChange = Math.Abs(ValueInput);
				_resizeInfo.PositiveChange = ValueInput > 0;
			}
		}

		public double FinalResizeVal => _finalResizeVal;

		public double ValueInput
		{
			get => _ValueInput;
			set => SetProperty(ref _ValueInput, value, nameof(ValueInput));
		}

		public ICommand IncreaseSizeCommand => _increaseSizeCommand ??= new RelayCommand(() => OnIncreaseSize(), true);

		private void OnIncreaseSize()
		{
			ValueInput += 1;
		}

		public ICommand DecreaseSizeCommand => _decreaseSizeCommand ??= new RelayCommand(() => OnDecreaseSize(), true);

		private void OnDecreaseSize()
		{
			ValueInput -= 1;
		}

		public event Action OkRequested;

		public ICommand OkCommand => new RelayCommand(async () =>
		{
			await AnnoService.Resize(_resizeInfo);
			OkRequested?.Invoke();
		}, true);

		public ICommand ApplyCommand => new RelayCommand(async () =>
		{
			await AnnoService.Resize(_resizeInfo);
		}, true);
	}
}
