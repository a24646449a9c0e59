/*
 * Base page that owns one options object of type T. Initialization creates and loads a fresh T,
 * and a settings-reset event does the same again. Any PropertyChanged from the options marks the
 * page modified, and commit calls Save synchronously.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
	internal abstract class PropertyPageBase<T> : Page where T : PropertyPageOptions, new()
	{
		private T _options;

		public T Options
		{
			get => _options;
			// Detaches the handler from the old options before the replacement is stored, so a
			// discarded object no longer marks the page modified.
			protected set
			{
				if (_options != null)
				{
					UnInitializeOptions();
				}

				SetProperty(ref _options, value);
			}
		}

		protected internal override Task InitializeAsync()
		{
			InitializeOptions();
			Events.Drone2MapSettingsResetToDefaultsEvent.Subscribe(HandleDrone2MapApplicationSettingsReset, false);
			return base.InitializeAsync();
		}

		private void InitializeOptions()
		{
			// Initialize runs before the handler is attached, so loading values does not mark the
			// page modified.
			Options = new T();
			if (Options != null)
			{
				Options.Initialize();
				Options.PropertyChanged += OptionsOnPropertyChanged;
			}
		}

		protected void UnInitializeOptions()
		{
			if (_options != null)
			{
				_options.PropertyChanged -= OptionsOnPropertyChanged;
				_options = null;
			}
		}

		private void HandleDrone2MapApplicationSettingsReset(EventArgs obj)
		{
			InitializeOptions();
		}

		protected internal override void Uninitialize()
		{
			Events.Drone2MapSettingsResetToDefaultsEvent.Unsubscribe(HandleDrone2MapApplicationSettingsReset);
			UnInitializeOptions();
			base.Uninitialize();
		}

		protected internal override Task CommitAsync()
		{
			Options?.Save();
			return Task.CompletedTask;
		}

		private void OptionsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IsModified = true;
		}
	}
}
