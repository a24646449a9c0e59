using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing
{
	internal class SelectionOption : PropertyChangedBase
	{
		private bool _checked;
		private bool _enabled;
		/// <summary>
		/// By default the option is a hot-select option that is checked and enabled.
		/// </summary>
		public SelectionOption(bool isHotSelect = true, string name = "", string tooltip = "", bool isChecked = true, bool isEnabled = true,
			ImageSource icon = null, ICommand selectionCmd = null)
		{
		  IsHotSelect = isHotSelect;
		  Name = name;
		  Tooltip = tooltip;
		  Checked = isChecked;
		  Enabled = isEnabled;
		  SelectionCommand = selectionCmd;
		  Icon = icon;
		}

		/// <summary>
		/// Indicates whether this selection is tied to a hot select command
		/// </summary>
		/// <value></value>
		public bool IsHotSelect { get; private set; }

		/// <summary>
		/// Property to set/retrieve the name of this seletcion.
		/// </summary>

		public string Name { get; private set; }

		/// <summary>
		/// Tooltip
		/// </summary>

		public string Tooltip { get; private set; }

		/// <summary>
		/// Gets or set (through the NotifyPropertyChanged) whether this selection is checked
		/// </summary>

		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				// Raises a change notification only when the value actually changes.
				SetProperty(ref _checked, value);
			}
		}

		/// <summary>
		/// Gets or sets (through the NotifyPropertyChanged) whether this selection is enabled
		/// </summary>

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				SetProperty(ref _enabled, value);
			}
		}
		/// <summary>
		/// Icon
		/// </summary>

		public ImageSource Icon { get; private set; }
		/// <summary>
		/// Command
		/// </summary>

		public ICommand SelectionCommand { get; private set; }
	}
}
