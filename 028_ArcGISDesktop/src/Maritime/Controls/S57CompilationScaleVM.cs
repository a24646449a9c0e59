/*
 * View model for choosing a compilation scale. It copies the shared bands into a list, inserts the
 * saved scale in order, and seeds the text from that setting. Each new parsed value is formatted
 * with group separators, inserted into the list, and written to the shared instance and to the
 * saved settings.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Maritime.Properties;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57CompilationScaleVM : CustomControl
	{
		private int _iCompilationScale = 0;

		ObservableCollection<int> _compilationScales = null;

		S57CompilationScale _s57CompilationScale = null;

		private string _compilationScaleString = "";

		public S57CompilationScaleVM()
		{
			// GetInstance runs on a thread-pool task, and the constructor blocks until it returns
			// the shared instance.
			_s57CompilationScale = System.Threading.Tasks.Task.Run(() => S57CompilationScale.GetInstance()).Result;

			_compilationScales = new ObservableCollection<int>(_s57CompilationScale.DefaultCompilationScales);

			int iSettingsScale = Settings.Default.S57CompilationScale;
			if(!_compilationScales.Contains(iSettingsScale))
			{
				// Inserts before the first larger band, so an ascending list stays ascending. For
				// example, bands 22000 and 90000 with a saved 50000 give 22000, 50000, 90000. A
				// value larger than every band is not added.
				for(int i = 0; i < _compilationScales.Count; i++)
				{
					if(_compilationScales[i] > iSettingsScale)
					{
						_compilationScales.Insert(i, iSettingsScale);
						break;
					}
				}
			}
			// Goes through the setter. Because _iCompilationScale starts at 0, any nonzero saved
			// scale is formatted and saved again here; a saved 0 leaves the text empty.
			CompilationScaleString = iSettingsScale.ToString();
		}

		public string CompilationScaleString
		{
			get { return _compilationScaleString; }
			set
			{
				// Null, empty or unparseable input is ignored, and the previous text stays.
				if(value != null && value.Length > 0)
				{
					// remove whitespace
					string text = new string(value.Where(c => !Char.IsWhiteSpace(c)).ToArray());

					// Whitespace is stripped and thousands separators of the current culture or
					// commas allowed, so "1 000,000" and "1,000,000" both parse as 1000000; an
					// unchanged value does nothing.
					if((int.TryParse(text, System.Globalization.NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out int iScale) ||
						int.TryParse(text, System.Globalization.NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out iScale))
						&& _iCompilationScale != iScale)
					{
						// n0 uses the current culture's group separator and no decimals; for
						// example, 1000000 becomes "1,000,000" in an English culture.
						text = String.Format("{0:n0}", iScale);
						SetProperty(ref _compilationScaleString, text);
						_iCompilationScale = iScale;

						if(!_compilationScales.Contains(iScale))
						{
							for(int i = 0; i < _compilationScales.Count; i++)
							{
								if(_compilationScales[i] > iScale)
								{
									_compilationScales.Insert(i, iScale);
									break;
								}
							}
						}

						// Each accepted change updates the shared instance and persists the
						// setting immediately.
						_s57CompilationScale.CompilationScale = iScale;
						Settings.Default.S57CompilationScale = iScale;
						Settings.Default.Save();
					}
				}
			}
		}

		public ObservableCollection<int> CompilationScalesList
		{
			get { return _compilationScales; }
			private set { }
		}

	}
}
