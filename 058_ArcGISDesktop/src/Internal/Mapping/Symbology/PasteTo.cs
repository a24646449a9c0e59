/*
 * Implements a dialog that copies a list of style items into a style the user picks. On
 * construction it fills Styles with the referenced, non-core styles of the project's style
 * container and preselects the style chosen last time, which is kept in a static field. OK records
 * that choice and lets the user confirm key regeneration. It then queues the copy on the
 * background task queue and closes without waiting for it. The queued work publishes a style
 * content change event after its loop.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Interaction logic for PasteTo.xaml
	/// </summary>
	public partial class PasteTo : MetroWindow, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string propName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}

		private ObservableCollection<StyleName> _styles = new ObservableCollection<StyleName>();
		private StyleName _SelectedStyle;
		/// <summary>
		/// This lock is registered with WPF so the bound Styles collection can be changed off the
		/// UI thread.
		/// </summary>
		private object _stylesCollectionLock = new object();
		private List<StyleItemInternal> _Items;
		/// <summary>
		/// Static, so the last destination is remembered across dialog instances for the life of
		/// the process.
		/// </summary>
		private static string _LastSelectedStyle;

		public PasteTo(List<StyleItemInternal> items)
		{
			InitializeComponent();

			DataContext = this;

			_Items = items;

			BindingOperations.EnableCollectionSynchronization(_styles, _stylesCollectionLock);

			this.InitializeAsync();
		}

		/// <summary>
		/// Runs synchronously on the caller's thread while holding the collection lock. Only styles
		/// that are not core and whose flags equal Referenced exactly are listed. If the remembered
		/// path matches no listed style, the first one is selected. With no styles, SelectedStyle
		/// stays null and OK does nothing.
		/// </summary>
		public void InitializeAsync()
		{
			lock (_stylesCollectionLock)
			{
				foreach (StyleProjectItem style in MappingModule.Current.StyleContainer)
				{
					if (style.StyleType != StyleType.Core && style.StyleFlags == StyleUtil.StyleFlags.Referenced)
					{
						StyleName styleName = new StyleName(style);

						if (style.Path == _LastSelectedStyle)
						{
							SelectedStyle = styleName;
						}

						Styles.Add(styleName);
					}
				}

				if (SelectedStyle == null && Styles.Count > 0)
					SelectedStyle = Styles[0];
			}
		}

		public ObservableCollection<StyleName> Styles
		{
			get { return _styles; }
			private set
			{
				_styles = value;
			}
		}

		public StyleName SelectedStyle
		{
			get
			{
				return _SelectedStyle;
			}
			set
			{
				_SelectedStyle = value;
				OnNotifyPropertyChanged("SelectedStyle");
			}
		}

		private void OK(object sender, RoutedEventArgs e)
		{
			if (SelectedStyle == null)
			{
				return;
			}

			StyleProjectItem style = SelectedStyle.Item;

			if (style == null)
			{
				return;
			}

			_LastSelectedStyle = style.Path;

			// A style without a path cannot be a destination, so the dialog stays open.
			if (string.IsNullOrEmpty(_LastSelectedStyle))
			{
				return;
			}

			// A false answer from the prompt cancels the whole paste and closes the dialog.
			if (!StyleItemsManagementHelper.PromptUserIfNewKeysGenerated(_LastSelectedStyle, _Items))
			{
				DialogResult = false;
				return;
			}

			// These values are copied into locals so the queued work does not read dialog state
			// after the window closes.
			StyleType destinationStyleType = style.StyleType;
			bool messageShownOnce = false;
			string destinationStylePath = _LastSelectedStyle;

			QueuedTask.Run(() =>
			{
				try
				{
					foreach (StyleItemInternal item in _Items)
					{
						// The downgrade warning appears at most once per paste, when a non-mobile
						// symbol goes into a mobile style. It is shown on the UI thread through
						// the dispatcher. The break only leaves the switch, so the item is still
						// copied.
						if (!messageShownOnce)
						{
							if (destinationStyleType == StyleType.Mobile)
							{
								if (item.StyleType != StyleType.Mobile)
								{
									switch (item.ItemType)
									{
										case StyleItemType.LineSymbol:
										case StyleItemType.PointSymbol:
										case StyleItemType.PolygonSymbol:
										case StyleItemType.MeshSymbol:
										case StyleItemType.TextSymbol:
										{
											messageShownOnce = true;

											System.Windows.Application.Current.Dispatcher.Invoke(() =>
											{
												DialogManager.ShowMessageBox(SymbolRes.MobileStyleDowngradeWarning, SymbolRes.SymbolDowngrade, MessageBoxButton.OK, MessageBoxImage.Warning);					
											});

											break;
										}
									}
								}
							}
						}

						// Items without an interop object are skipped.
						if (item.Interop != null)
						{
							if (StyleSearchManager.LookupStyleItem(StyleItemType.Unknown, destinationStylePath, item.Key) != null) // See if key already exists
							{
								item.Key = string.Empty; // name conflict..remove key so a new one will be assigned
							}

							item.UpdateInterop(); // update interop object

							// The previous style path is captured before the interop is
							// retargeted, and it is passed to the save call.
							string path = item.StylePath;
							item.Interop.SetStylePath(destinationStylePath); // set the new style path

							MappingModule.Current.StyleService.SaveStyleItemInterop(item.Interop, path); // save it to the new style path
							item.Key = item.Interop.GetKey(); // refresh key just incase a conflict occurred
						}
					}

					// The event reports only the first item's type, or Unknown for an empty list.
					StyleItemType itemType = (_Items.Count > 0) ? _Items[0].ItemType : StyleItemType.Unknown;
					StyleContentChangedEvents.Publish(new StyleContentChangedEventArgs(destinationStylePath, StyleContentChangedEventArgs.ChangeType.Add, itemType));		
				}
				catch
				{
				}
			});

			// Set right after queuing, so the dialog reports success before the copy runs and
			// whatever its outcome.
			DialogResult = true;

			Close();
		}

		private void Close(object sender, RoutedEventArgs e)
		{
			DialogResult = false;

			Close();
		}

		public class StyleName
		{
			public StyleProjectItem Item;

			public StyleName(StyleProjectItem item)
			{
				Item = item;
			}

			/// <summary>
			/// Supplies the style's name as the display text in the style list.
			/// </summary>
			public override string ToString()
			{
				return Item.Name;
			}
		}
	}
}
