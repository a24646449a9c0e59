/*
 * Hosts a dialog for editing a color ramp that starts from a ramp passed in as XML. The
 * constructor reads a per-user registry flag that decides whether a gallery of saved ramps is
 * shown, and Window_Loaded removes the gallery column when the flag is off. The current ramp lives
 * in ColorRamp, and RampTypeIndex mirrors its kind. Picking a type builds a fresh ramp, and
 * picking a gallery entry copies that entry's ramp; both paths end in SetRampTypeIndex, which
 * re-derives the index from the ramp itself. The window is its own binding source, while the
 * gallery list binds to a separate gallery view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Framework.Win32;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Button = System.Windows.Controls.Button;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Interaction logic for ColorRampEditor.xaml
	/// </summary>
	public partial class ColorRampEditor : MetroWindow, INotifyPropertyChanged
	{
		private Dictionary<Type, ControlTemplate> _TemplatesDictionary = new Dictionary<Type, ControlTemplate>();
		/// <summary>
		/// Shared by every new multipart or preset ramp created in this dialog.
		/// </summary>
		private Random _Rand = new Random();
		private ColorRampGalleryVM _ColorRampGalleryVM;
		private CIMColorRamp _ColorRamp;
		/// <summary>
		/// Style group used when saving; it starts as the constructor argument and then takes
		/// whatever group the save dialog returns.
		/// </summary>
		private string _category;
		private bool _showColorRamps;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string propName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}

		public ColorRampEditor(string xmlColorRamp, string category = "")
		{
			InitializeComponent();

			// Order matters: positions 0 to 3 are the RampTypeIndex values that the setter maps to
			// ramp factories, and index 4, used for unique fixed ramps, has no entry here.
			RampTypes = new ObservableCollection<string> { SymbolRes.MultiPartColorScheme, SymbolRes.ContinuousColorScheme, SymbolRes.DiscreteColorScheme, SymbolRes.RandomColorScheme };

			_category = category;

			_showColorRamps = false;
			// The flag is read once per dialog from the current user's product key. A missing key,
			// a missing value or a non-integer value leaves the gallery hidden, and any integer
			// other than 0 shows it.
			using (var software_ESRI = Microsoft.Win32.Registry.CurrentUser.OpenSubKey($"Software\\ESRI\\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}"))
			{
				if (software_ESRI != null)
				{
					var showColorRampsValue = software_ESRI.GetValue("ShowColorRamps");

					if (showColorRampsValue != null && showColorRampsValue is int)
					{
						_showColorRamps = ((int)showColorRampsValue != 0);
					}

					software_ESRI.Close();
				}
			}

			_ColorRampGalleryVM = new ColorRampGalleryVM(_showColorRamps);
			GalleryList.DataContext = _ColorRampGalleryVM;
			GalleryList.SelectedIndex = -1;
			_ColorRampGalleryVM.InitializeAsync(null);

			// Assigning through the property notifies bindings of both ColorRamp and IsValidRamp,
			// and SetRampTypeIndex needs this ramp to classify it.
			ColorRamp = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColorRamp>(xmlColorRamp, false);

			SetRampTypeIndex();

			Title = SymbolRes.ColorRampEditor_DialogTitle;
			DataContext = this;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			if (_showColorRamps)
				return;

			// Shrinks the window and drops the first grid column so the hidden gallery leaves no
			// empty space.
			MinWidth -= 200;
			Width -= 200;
			MainGrid.ColumnDefinitions.RemoveAt(0);
			this.GalleryListHeader.Visibility = Visibility.Collapsed;
			this.GalleryList.Visibility = Visibility.Collapsed;
		}

		public CIMColorRamp ColorRamp
		{
			get
			{
				return _ColorRamp;
			}
			set
			{
				_ColorRamp = value;
				// IsValidRamp is derived from the ramp, so it is raised on every change.
				OnNotifyPropertyChanged("ColorRamp");
				OnNotifyPropertyChanged("IsValidRamp");
			}
		}

		/// <summary>
		/// Set from a gallery pick or after a save, and raises no change notification.
		/// </summary>
		public string DisplayName { get; private set; }

		public bool ShowColorSchemeTypeCombo
		{
			// Index 4 marks a fixed ramp with unique arrangement, a kind the type list cannot
			// represent, so the type combo is hidden for it.
			get {return RampTypeIndex != 4;}
		}
		private void RampGallerySelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// With no gallery ramp selected, the current ramp is kept unchanged.
			if (_ColorRampGalleryVM.ColorRamp == null)
			{
				return;
			}

			ColorRamp = _ColorRampGalleryVM.ColorRamp.GetCIMColorRamp();
			DisplayName = _ColorRampGalleryVM.ColorRamp.DisplayName;
			SetRampTypeIndex();
			OnNotifyPropertyChanged("ShowColorSchemeTypeCombo");
		}

		/// <summary>
		/// Wraps the serialized current ramp in a new color ramp style item, whose default name
		/// comes from the ramp and whose group comes from _category. The save dialog may edit both;
		/// on success the edited name and group are kept and the gallery reloads.
		/// </summary>
		private void SaveCurrentRamp(object sender, RoutedEventArgs e)
		{
			var styleItem = new StyleItemInternal(StyleItemType.ColorRamp, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(ColorRamp))
			{
				Name = ColorRampVM.GetName(ColorRamp),
				Group = _category
			};
			var dlg = new SaveSymbolAs(styleItem, null) { Owner = Application.Current.MainWindow };
			if (dlg.ShowDialog() == true)
			{
				DisplayName = styleItem.Name;
				_category = styleItem.Group;
				_ColorRampGalleryVM.InitializeAsync(null);
			}
		}

		private void SetNewRamp(object sender, RoutedEventArgs e)
		{
			// Opens the menu attached to the clicked button, and does nothing when the sender is
			// not a Button.
			Button button = sender as Button;
			if (button != null)
			{
				button.ContextMenu.IsOpen = true;
			}
		}

		public ObservableCollection<string> RampTypes { get; }

		public int RampTypeIndex
		{
			get { return _RampTypeIndex; }
			set
			{
				// Prevents rebuilding the ramp when a binding writes back the same index.
				if (_RampTypeIndex == value)
				{
					return;
				}

				_RampTypeIndex = value;

				// Each branch replaces the ramp with a new default of the chosen kind. The helper
				// then overwrites _RampTypeIndex from that new ramp, so the stored index always
				// matches the ramp. Any other value, such as -1 or 4, changes only the index.
				if (_RampTypeIndex == 0)
				{
					SetNewMultipart(null, null);
				}
				else if (_RampTypeIndex == 1)
				{
					SetNewMAlgorithmic(null, null);
				}
				else if (_RampTypeIndex == 2)
				{
					SetNewPreset(null, null);
				}
				else if (_RampTypeIndex == 3)
				{
					SetNewRandom(null, null);
				}

				OnNotifyPropertyChanged("RampTypeIndex");
			}
		}
		/// <summary>
		/// Writes the backing field, not RampTypeIndex, so classifying a ramp never triggers the
		/// setter's ramp creation. Multistop continuous ramps are tested first so they map to 1
		/// before the multipart test can claim them. Example: a CIMRandomHSVColorRamp gives 3, and
		/// an unrecognised ramp type gives -1.
		/// </summary>
		private void SetRampTypeIndex()
		{
			if (ContinuousColorRampVM.IsMultistopColorRamp(ColorRamp))
			{
				_RampTypeIndex = 1;
			}
			else if (ColorRamp is CIMMultipartColorRamp)
			{
				_RampTypeIndex = 0;
			}
			else if (ColorRamp is CIMContinuousColorRamp)
			{
				_RampTypeIndex = 1;
			}
			else if (ColorRamp is CIMFixedColorRamp)
			{
				CIMFixedColorRamp fixedRamp = ColorRamp as CIMFixedColorRamp;
				if (fixedRamp.Arrangement == FixedColorRampArrangementType.UniqueColorRamp)
				{
					_RampTypeIndex = 4;
				}
				else
				{
					_RampTypeIndex = 2;
				}
			}
			else if (ColorRamp is CIMRandomHSVColorRamp)
			{
				_RampTypeIndex = 3;
			}
			else
			{
				_RampTypeIndex = -1;
			}

			OnNotifyPropertyChanged("RampTypeIndex");
		}
		private void SetNewMultipart(object sender, RoutedEventArgs e)
		{
			ColorRamp = ColorRampVM.CreateNewColorRamp(ColorRampSchemeType.MultipartColorRamp, _Rand);

			SetRampTypeIndex();
		}

		private void SetNewMAlgorithmic(object sender, RoutedEventArgs e)
		{
			ColorRamp = ColorRampVM.CreateNewColorRamp(ColorRampSchemeType.PolarContinuousColorRamp, null);

			SetRampTypeIndex();
		}

		private void SetNewPreset(object sender, RoutedEventArgs e)
		{
			ColorRamp = ColorRampVM.CreateNewColorRamp(ColorRampSchemeType.FixedColorDefaultRamp, _Rand);

			SetRampTypeIndex();
		}

		private void SetNewRandom(object sender, RoutedEventArgs e)
		{
			ColorRamp = ColorRampVM.CreateNewColorRamp(ColorRampSchemeType.RandomHSVColorRamp, null);

			SetRampTypeIndex();
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the modal dialog.
			DialogResult = true;
		}

		public bool IsValidRamp
		{
			get
			{
				// Only multipart ramps can be invalid, because they need at least one part. Every
				// other ramp type, and a null ramp, counts as valid.
				if (ColorRamp is CIMMultipartColorRamp)
				{
					CIMMultipartColorRamp multipart = ColorRamp as CIMMultipartColorRamp;

					return (multipart.ColorRamps != null && multipart.ColorRamps.Length != 0);
				}
				return true;
			}
		}

		/// <summary>
		/// -1 means no recognised type until SetRampTypeIndex runs in the constructor.
		/// </summary>
		private int _RampTypeIndex = -1;
	}
}
