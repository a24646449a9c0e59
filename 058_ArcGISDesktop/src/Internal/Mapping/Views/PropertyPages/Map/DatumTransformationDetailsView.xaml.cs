/*
 * Builds the detail rows behind a datum-transformation window and defines Transform, a value type
 * for one transformation. InitializeAsync sends transformation XML to the map authoring service,
 * then flattens the returned nested property set into label/value pairs in
 * DatumTransformationInformation, with blank pairs as spacers and leading spaces as indentation.
 * The list box passes its selection in through SelectionChangedCmd, and CopyCmd later writes that
 * remembered selection to the virtual clipboard. Transform is built from a property set, and two
 * transforms are equal when name, HV flag and error all match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Editors;
using QuaneniaSoftware.Windows.Controls.Docking.Serialization;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework.Sound;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using static ArcGIS.Desktop.Internal.Mapping.LocalResources.TransformationViewModelRes;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map
{
	// The resource class: the namespace Internal.Mapping.CommonControls would hide it from the name below.
	using CommonControls = ArcGIS.Desktop.Internal.Mapping.LocalResources.CommonControls;
	/// <summary>
	/// Interaction logic for DatumTransformationDetailsView.xaml
	/// </summary>
	public partial class DatumTransformationDetailsView : MetroWindow
	{
		public DatumTransformationDetailsView()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// Holds the rows for the details view. _transformationInfo is the collection the view binds
	/// to, and _transformationInfoLock guards it across threads.
	/// </summary>
	public class DatumTransformationDetailsViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
	{
		private RelayCommand _copyCmd = null;
		private RelayCommand _selectionChangedCmd = null;
		private INativePropertySet _transformationSteps = null;
		private ObservableCollection<Tuple<String, String>> _transformationInfo = new ObservableCollection<Tuple<string, string>>();
		private Object _transformationInfoLock = new Object();
		/// <summary>
		/// Filled only by OnSelectionChanged and read by OnCopyItems, so a copy uses the last
		/// selection the view reported.
		/// </summary>
		private List<Tuple<string, string>> _selectedItems = new List<Tuple<string, string>>();


		protected bool Disposed
		{
			get;
			set;
		}

		/// <summary>
		/// Passing false disconnects and drops both commands. Passing true leaves them alone.
		/// Either way the cached steps set is released.
		/// </summary>
		internal void Dispose(bool garbageCollector)
		{
			if (!garbageCollector)
			{
				if (_copyCmd != null)
				{
					_copyCmd.Disconnect();
					_copyCmd = null;
				}

				if (_selectionChangedCmd != null)
				{
					_selectionChangedCmd.Disconnect();
					_selectionChangedCmd = null;
				}

			}

			_transformationSteps = null;
		}

		public DatumTransformationDetailsViewModel()
		{
			this.Disposed = false;

			// Registers the lock with WPF so bindings can read the collection safely while
			// InitializeAsync adds rows under the same lock, which may happen on another thread
			// after its await.
			BindingOperations.EnableCollectionSynchronization(_transformationInfo, _transformationInfoLock);
			//initialize the copy command. Set the virtual clipboard with the selected items in the transformation detail list box.
			_copyCmd = new RelayCommand(() =>
			{
				this.OnCopyItems();

				return;
			}, true);

			// This command takes a parameter, which the view supplies as the list box's selected
			// items.
			_selectionChangedCmd = new RelayCommand((smth) =>
			{
				this.OnSelectionChanged(smth);
				return;
			}, () => { return true; }, true, true);
		}

		/// <summary>
		/// Adds one row only when the key exists and holds a non-empty string. The return value is
		/// false only for a present but empty or non-string value; a missing key adds nothing yet
		/// returns true. Callers use false to add their own "undefined" row instead.
		/// </summary>
		private bool AddStringInfo(INativePropertySet propSet, string key, string label, string labelIndent = null)
		{
			if (propSet.ContainsKey(key))
			{
				String valueStr = propSet.GetValue(key) as String;
				if (String.IsNullOrEmpty(valueStr))
					return false; // undefined

				valueStr = StringHelper.FixBidirectionalText(valueStr);

				if (!String.IsNullOrEmpty(labelIndent))
					label = labelIndent + label;

				Tuple<String, String> item = new Tuple<string, string>(label, valueStr);
				_transformationInfo.Add(item);

			}

			return true;
		}

		private void AddSpace()
		{
			this._transformationInfo.Add(new Tuple<string, string>(string.Empty, string.Empty));
		}

		/// <summary>
		/// Null or empty XML, or a null result from the service, leaves the list untouched. Rows
		/// are appended and never cleared, so calling this twice duplicates them.
		/// </summary>
		internal async Task InitializeAsync(string datumTransformationXml)
		{
			if (string.IsNullOrEmpty(datumTransformationXml))
				return;

            var mapAuthoringService = MappingModule.Current.MapAuthoringService;
            // The service query runs through QueuedTask.Run rather than on the calling thread; the
            // rows are built after it returns.
            var nativeSet = await QueuedTask.Run(() => { return mapAuthoringService.QueryDatumTransformationDetails(datumTransformationXml); });
            if (nativeSet == null)
				return;

			lock (_transformationInfoLock)
			{
				const string indent1 = "  ";
				const string indent2 = indent1 + indent1;

				if (nativeSet.ContainsKey("NAME"))
				{
					String valueStr = nativeSet.GetValue("NAME") as String;
					valueStr = StringHelper.FixBidirectionalText(valueStr);
					// Breaks a composite name onto one line per part: "A + B" becomes "A", a new
					// line, then " + B".
					String path = valueStr.Replace(" + ", Environment.NewLine + " + ");
					Tuple<String, String> item = new Tuple<string, string>(TransformationDetailsPath, path);
					_transformationInfo.Add(item);
				}

				AddStringInfo(nativeSet, "SOURCE_CS_NAME", TransformationDetailsInputGCS);
				AddStringInfo(nativeSet, "SOURCE_VCS_NAME", TransformationDetailsInputVCS);
				AddStringInfo(nativeSet, "TARGET_CS_NAME", TransformationDetailsOutputGCS);
				AddStringInfo(nativeSet, "TARGET_VCS_NAME", TransformationDetailsOutputVCS);

				AddSpace();

				if (nativeSet.ContainsKey("TRANSFORMATION_STEPS"))
				{
					_transformationSteps = nativeSet.GetValue("TRANSFORMATION_STEPS") as INativePropertySet;
					if (_transformationSteps != null)
					{
						// Steps are stored under 1-based string keys, so a Count of 2 looks up "1"
						// and "2". A key that holds no property set is skipped without ending the
						// loop.
						for (int i = 0; i < _transformationSteps.Count(); i++)
						{
							String pos = (i + 1).ToString();

							INativePropertySet step = _transformationSteps.GetValue(pos) as INativePropertySet;
							if (step != null)
							{
								if (step.ContainsKey("TRANSFORMATION_STEP_NAME"))
								{
									String valueStr = step.GetValue("TRANSFORMATION_STEP_NAME") as String;
									valueStr = StringHelper.FixBidirectionalText(valueStr);
									Tuple<String, String> item = new Tuple<string, string>(string.Format(TransformationStepFormat, pos), valueStr);
									_transformationInfo.Add(item);
								}

								if (step.ContainsKey("DIRECTION_IS_FORWARD"))
								{
									// The cast assumes the value is a boolean; any other type
									// throws here.
									bool valueBool = (bool)step.GetValue("DIRECTION_IS_FORWARD");

									Tuple<String, String> item = new Tuple<string, string>(indent1 + TransformationDetailsDirection, valueBool ? TransformationDirectionForward : TransformationDirectionReverse);
									_transformationInfo.Add(item);
								}

								AddStringInfo(step, "WKID", TransformationDetailsWKID, indent1);
								AddStringInfo(step, "AUTHORITY", TransformationDetailsAuthority, indent1);
								AddStringInfo(step, "TRANSFORMATION_STEP_SOURCE_CS_NAME", TransformationDetailsSourceGCS, indent1);
								AddStringInfo(step, "TRANSFORMATION_STEP_TARGET_CS_NAME", TransformationDetailsTragetGCS, indent1);
								AddStringInfo(step, "TRANSFORMATION_STEP_SOURCE_VCS_NAME", TransformationDetailsSourceVCS, indent1);
								AddStringInfo(step, "TRANSFORMATION_STEP_TARGET_VCS_NAME", TransformationDetailsTragetVCS, indent1);

								AddSpace();

								AddStringInfo(step, "TRANSFORMATION_METHOD", TransformationDetailsMethod, indent1);

								if (step.ContainsKey("PARAMETERS"))
								{
									INativePropertySet parameterSet = step.GetValue("PARAMETERS") as INativePropertySet;
									// Each parameter is read by index as a key/value pair and
									// shown two indents deep. A value that is not a string shows
									// as null.
									for (int j = 0; j < parameterSet.Count(); j++)
									{
										String key;
										Object value;
										parameterSet.GetKeyValue(j, out key, out value);

										Tuple<String, String> item = new Tuple<string, string>(indent2 + StringHelper.FixBidirectionalText(key), value as String);
										_transformationInfo.Add(item);
									}
								}

								AddSpace();

								// Sub-rows for the area's bounds are tried only when the area name
								// did not come back empty. An empty name produces a single
								// "undefined" row instead.
								if (AddStringInfo(step, "AREA_OF_USE_NAME", TransformationDetailsAreaOfUse, indent1))
								{
									AddStringInfo(step, "AREA_OF_USE_TOP", TransformationDetailsAreaOfUseTop, indent2);
									AddStringInfo(step, "AREA_OF_USE_BOTTOM", TransformationDetailsAreaOfUseBotton, indent2);
									AddStringInfo(step, "AREA_OF_USE_LEFT", TransformationDetailsAreaOfUseLeft, indent2);
									AddStringInfo(step, "AREA_OF_USE_RIGHT", TransformationDetailsAreaOfUseRight, indent2);
								}
								else
								{
									Tuple<String, String> item = new Tuple<string, string>(indent1 + TransformationDetailsAreaOfUse, TransformationDetailUndefined);
									_transformationInfo.Add(item);
								}

								AddSpace();

								// An empty accuracy value is replaced by an explicit "undefined"
								// row, so the accuracy label still appears.
								if (!AddStringInfo(step, "ACCURACY", TransformationDetailsAccuracy, indent1))
								{
									{
										Tuple<String, String> item = new Tuple<string, string>(indent1 + TransformationDetailsAccuracy, TransformationDetailUndefined);
										_transformationInfo.Add(item);
									}
								}

								AddSpace();
							}
						}
					}
				}
			}
		}

		public ObservableCollection<Tuple<String, String>> DatumTransformationInformation
		{
			get
			{
				return _transformationInfo;
			}
		}

		public ICommand CopyCmd
		{
			get
			{
				return _copyCmd;
			}
		}

		/// <summary>
		/// Writes each selected row as label, tab and value, one per line. An empty selection
		/// clears the clipboard and sets empty text.
		/// </summary>
		internal void OnCopyItems()
		{
			String text = string.Empty;
			foreach (Tuple<string, string> item in _selectedItems)
			{
				text += item.Item1 + "\t" + item.Item2 + Environment.NewLine;
			}
			ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.Clear();
			ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.SetText(text);
		}

		public ICommand SelectionChangedCmd
		{
			get
			{
				return _selectionChangedCmd;
			}
		}

		/// <summary>
		/// Replaces the stored selection with the tuple items from the list the view passed in;
		/// items of any other type are ignored.
		/// </summary>
		internal void OnSelectionChanged(object parameter)
		{
			_selectedItems.Clear();
			foreach (var item in (parameter as System.Collections.IList))
			{
				if (item is Tuple<string, string>)
				{
					_selectedItems.Add(item as Tuple<string, string>);
				}
			}
		}

		/// <summary>
		/// Null until InitializeAsync finds a TRANSFORMATION_STEPS set, and set back to null by
		/// Dispose.
		/// </summary>
		internal INativePropertySet TransformationSteps
		{
			get
			{
				return _transformationSteps;
			}
		}
	}


  /// <summary>
  /// Datum Transformation
  /// </summary>
  public class Transform : IEquatable<Transform>
  {
    /// <summary>
    /// Requires a non-null property set with non-empty NAME and CIM_XML strings, otherwise throws
    /// ArgumentException. IS_HV must hold a boolean or the cast throws, and a missing error leaves
    /// Error null.
    /// </summary>
    public Transform(Internal.DesktopService.INativePropertySet transformProps)
    {
      if (transformProps == null)
      {
        throw new ArgumentException(@"Can't create a Transform without property set!");
      }

      String name = transformProps.GetValue(PropertyNames.NAME) as String;
      String transformXml = transformProps.GetValue(PropertyNames.CIM_XML) as String;

      if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(transformXml))
      {
        throw new ArgumentException(@"Can't create a Transform, invalid property set!");
      }

      bool isHV = (bool)transformProps.GetValue(PropertyNames.IS_HV);

      Name = name;
      DisplayName = Utilities.CleanString(name, null);
      DatumTransformationXml = transformXml;
      IsHVDatumTransformation = isHV;
      Error = transformProps.GetValue(PropertyNames.TRANSFORM_ERROR) as String;
    }

    /// <summary>
    /// Sets only the names, leaving the XML and Error null and the HV flag false; it is used for
    /// the None instance.
    /// </summary>
    private Transform(string name)
    {
      Name = name;
      DisplayName = Utilities.CleanString(name, null);
    }

    public String Name { get; }
    public String DisplayName { get; }
    public String DatumTransformationXml { get; }
    public bool IsHVDatumTransformation { get; }
    public String Error { get; }

    public override String ToString()
    {
      // Falls back to the raw name when cleaning leaves only whitespace or nothing.
      return !string.IsNullOrWhiteSpace(this.DisplayName) ? this.DisplayName : this.Name;
    }

    #region Equality

    public bool Equals(Transform other)
    {
      return this == other;
    }

    public override bool Equals(Object obj)
    {
      return Equals(obj as Transform);
    }

    /// <summary>
    /// Hash uses Name with the same comparison as ==, so transforms that are equal hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      // Equal transforms always share a Name under the same invariant-culture comparison used by
      // ==, so hashing only the name keeps equal items hashing alike.
      return Name != null ? StringComparer.InvariantCulture.GetHashCode(Name) : 0;
    }

    /// <summary>
    /// Two nulls are equal and one null is not. Otherwise Name, HV flag and Error must all match,
    /// with Error compared by exact string equality.
    /// </summary>
    public static bool operator ==(Transform x, Transform y)
    {
      if (x is null && y is null)
      {
        return true;
      }

      if (x is null || y is null)
      {
        return false;
      }

      if (String.Compare(x.Name, y.Name, StringComparison.InvariantCulture) != 0)
        return false;

      if (x.IsHVDatumTransformation != y.IsHVDatumTransformation)
        return false;

      if (x.Error != y.Error)
        return false;

      return true;
    }

    public static bool operator !=(Transform x, Transform y)
    {
      return !(x == y);
    }

    #endregion

    /// <summary>
    /// Shared placeholder for "no transformation", named from a resource string. A public static
    /// field, so it can be reassigned.
    /// </summary>
    public static Transform None = new Transform(CommonControls.None);
  }
}
