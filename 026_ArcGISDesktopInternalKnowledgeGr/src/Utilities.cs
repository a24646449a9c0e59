/*
 * Provides extension and helper methods for a knowledge graph desktop add-in. They cover
 * LINQ-style sequence checks, walking the WPF visual tree, locating data grid cells, and filtering
 * dragged or dropped file and folder paths. Other helpers compare default values while tests run
 * and unquote backtick-quoted openCypher names. The rest build data templates in code through
 * FrameworkElementFactory. Each template wraps one editor control bound two-way to a
 * caller-supplied path on a caller-supplied data context. The domain combo box template routes its
 * selection and lost-focus events to ProvenanceHelper.MakeComboBoxSelection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Editors;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System.Windows.Automation;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
	{
		/// <summary>
		/// Lazily yields the first element seen for each key and drops later elements whose key is
		/// already in the set. For keys 1, 2, 1, 3 it yields the first, second and fourth elements.
		/// HashSet uses the default equality comparer for TKey and accepts a null key once.
		/// </summary>
		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			HashSet<TKey> seenKeys = new HashSet<TKey>();
			foreach (TSource element in source)
			{
				// HashSet.Add returns false for a key already present, so a single call both tests
				// and records the key.
				if (seenKeys.Add(keySelector(element)))
				{
					yield return element;
				}
			}
		}

		/// <summary>
		/// Runs the action on each item in order. A null sequence or a null action is ignored
		/// rather than throwing.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> items, Action<T> a)
		{
			if (items == null || a == null)
				return;
			foreach (T obj in items)
				a(obj);
		}

	  /// <summary>
	  /// A helper utility to find a parent's parent, etc.
	  /// </summary>
	  /// <typeparam name="T">the type being found</typeparam>
	  public static T GetAncestorOfType<T>(this DependencyObject depObj) where T : DependencyObject
    {
      if (depObj == null) 
        return null;
      // The walk starts at the parent, so depObj itself is never returned even when it is already
      // a T. Only the visual tree is walked, so logical-only parents are not found.
      DependencyObject child = VisualTreeHelper.GetParent(depObj);
      while (child != null && !(child is T))
        child = VisualTreeHelper.GetParent(child);
      return child as T;
    }
    /// <summary>
    /// Finds the last child of a given type within the visual tree of the provided dependency object.
    /// </summary>
    /// <typeparam name="T">
    /// The type of the child to search for. Must derive from <see cref="DependencyObject"/>.
    /// </typeparam>
    /// <param name="depObj">
    /// The dependency object whose visual tree will be searched. The search starts at the last child and moves backwards.
    /// </param>
    /// <returns>
    /// The last child of type <typeparamref name="T"/> found in the visual tree, or <c>null</c> if no child of that type is found.
    /// </returns>
    /// <remarks>
    /// The method recursively searches the children of <paramref name="depObj"/>, starting from the last child,
    /// and returns the first child that matches the specified type, searching in reverse order.
    /// </remarks>
    public static T GetLastChildOfType<T>(this DependencyObject depObj) where T : DependencyObject
    {
      if (depObj == null) 
        return null;
      // Searches depth-first from the highest child index downward. A child is tested before its
      // own descendants. For children A and B, B and then B's subtree are searched before A.
      for (int i = VisualTreeHelper.GetChildrenCount(depObj) - 1; i >= 0; i--)
      {
        var child = VisualTreeHelper.GetChild(depObj, i);
        var result = (child as T) ?? GetLastChildOfType<T>(child);
        if (result != null) return result;
      }
      return null;
    }

    /// <summary>
    /// A null sequence counts as empty. Collections answer from Count without enumerating, and
    /// other sequences are enumerated at most one element.
    /// </summary>
    public static bool IsEmpty<T>(this IEnumerable<T> list)
    {

      if (list is null) return true;

      if (list is ICollection<T> collectionT) return collectionT.Count == 0;
      // This check is needed for types that implement IReadOnlyCollection<T> but not
      // ICollection<T>.
      if (list is IReadOnlyCollection<T> roCollectionT) return roCollectionT.Count == 0;

      foreach (var item in list)
        return false;
      return true;
    }

    /// <summary>
    /// Returns true only for exactly one element. A null sequence is false, and a lazy sequence
    /// stops being read as soon as a second element appears.
    /// </summary>
    public static bool IsSingle<T>(this IEnumerable<T> list)
    {
      if (list is null) return false;
      if (list is ICollection<T> collectionT) return 1 == collectionT.Count;
      if (list is IReadOnlyCollection<T> roCollectionT) return 1 == roCollectionT.Count;

      int count = 0;
      foreach (var _ in list)
      {
        count++;
        if (count > 1) return false;
      }
      return count == 1;
    }





    /// <summary>
    /// Removes every item matching the condition and returns how many matched. An empty collection
    /// or no matches returns 0.
    /// </summary>
    public static int Remove<T>(this ObservableCollection<T> coll, Func<T, bool> condition)
    {
      // The matches are copied with ToList before any removal. Removing while still enumerating
      // the ObservableCollection would throw because the collection changes under the enumerator.
      var itemsToRemove = coll.Where(condition).ToList();

      foreach (var itemToRemove in itemsToRemove)
      {
        // Each removal raises its own CollectionChanged notification. Removal is by equality, so
        // the first equal item in the collection is taken each time.
        coll.Remove(itemToRemove);
      }
      return (itemsToRemove.Count);
    }

    public static IEnumerable<T> Safe<T>(this IEnumerable<T> list)
    {
      return list ?? Enumerable.Empty<T>();   // will return an empty list if it is null
    }

    /// <summary>
    /// Returns the realized cell at the given row and column, or null for a null or empty grid, an
    /// out-of-range index, or a row or cell presenter that has no generated container yet.
    /// </summary>
    public static DataGridCell GetCell(this EditSafeDataGrid esdg, int rowIndex, int colIndex)
    {
      if (esdg == null || esdg.Items.Count == 0) return null;

      if (rowIndex < 0 || rowIndex >= esdg.Items.Count) return null;
      if (colIndex < 0 || colIndex >= esdg.Columns.Count) return null;

      // ContainerFromIndex returns null for rows that are not generated, such as rows scrolled out
      // of view under virtualization. Callers must therefore handle null even for valid indexes.
      DataGridRow row = esdg.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
      if (row is null) return null;

      // Cells live inside the row's DataGridCellsPresenter, and that presenter's own generator
      // maps the column index to a cell container.
      DataGridCellsPresenter presenter = VisualLogicalTreeHelper.FindVisualChild<DataGridCellsPresenter>(row);
      if (presenter is null) return null;


      return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(colIndex);
    }

    /// <summary>
    /// Both indexes must be non-null and inside the current Items and Columns counts. The
    /// comparisons on int? are lifted, but the HasValue check already rules out null.
    /// </summary>
    public static bool ValidateRowColumnIndex(this EditSafeDataGrid grid, int? row, int? column)
    {
      if (!row.HasValue || !column.HasValue) return false;
      if (row < 0 || row >= grid.Items.Count) return false;
      if (column < 0 || column >= grid.Columns.Count) return false;
      return true;
    }

    /// <summary>
    /// Shared DragEnter/DragOver handler. It shows a copy cursor only when the dragged data holds
    /// at least one path that passes IsValidPath.
    /// </summary>
    public static void FileFolder_DragEnterOver(object sender, DragEventArgs e, bool includeFolders = true, string requiredExtension = null)
    {
      // The effect starts at None so invalid drags show the no-drop cursor. Handled is set so
      // later handlers in the route do not override the effect.
      e.Effects = DragDropEffects.None;
      e.Handled = true;

      List<string> allValidFilesFolders = new List<string>();
      // The ArcGIS framework drag format is checked first, so it takes precedence over a plain
      // Explorer file drop when both are present.
      if (e.Data.GetDataPresent("ArcGIS.Desktop.Framework.DragDrop"))
      {
        allValidFilesFolders = GetAllValidFilesFolders(e.Data.GetData("ArcGIS.Desktop.Framework.DragDrop"), includeFolders, requiredExtension);
      }
      else if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        allValidFilesFolders = GetAllValidFilesFolders(e.Data.GetData(DataFormats.FileDrop), includeFolders, requiredExtension);
      }

      if (allValidFilesFolders.Count() > 0)
      {
        e.Effects = DragDropEffects.Copy;
      }
    }

    /// <summary>
    /// Drop counterpart of FileFolder_DragEnterOver that uses the same format precedence and
    /// filtering. It returns the accepted paths, which are empty when nothing qualifies or when
    /// neither format is present.
    /// </summary>
    public static string[] FileFolder_Drop(object sender, DragEventArgs e, bool includeFolders = true, string requiredExtension = null)
    {
      e.Effects = DragDropEffects.None;
      e.Handled = true;

      List<string> allValidFilesFolders = new List<string>();
      if (e.Data.GetDataPresent("ArcGIS.Desktop.Framework.DragDrop"))
      {
        allValidFilesFolders = GetAllValidFilesFolders(e.Data.GetData("ArcGIS.Desktop.Framework.DragDrop"), includeFolders, requiredExtension);
      }
      else if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        allValidFilesFolders = GetAllValidFilesFolders(e.Data.GetData(DataFormats.FileDrop), includeFolders, requiredExtension);
      }
      return allValidFilesFolders?.ToArray();
    }

    /// <summary>
    /// Accepts three payload shapes: ArcGIS clipboard items, whose catalogPath is tested; a string
    /// array from a file drop; or a single string. Any other object yields an empty list, and input
    /// order is kept.
    /// </summary>
    public static List<string> GetAllValidFilesFolders(object o, bool includeFolders, string requiredExtension)
    {
      List<string> allValidFilesFolders = new List<string>();
      if (o is IEnumerable<ClipboardItem>)
      {
        foreach (ClipboardItem ci in o as IEnumerable<ClipboardItem>)
        {
          if (IsValidPath(ci.ItemInfoValue.catalogPath, includeFolders, requiredExtension))
            allValidFilesFolders.Add(ci.ItemInfoValue.catalogPath);
        }
      }
      else if (o is string[])
      {
        foreach (string path in o as string[])
        {
          if (IsValidPath(path, includeFolders, requiredExtension))
            allValidFilesFolders.Add(path);
        }
      }
      else if (o is string)
      {
        if (IsValidPath(o as string, includeFolders, requiredExtension))
          allValidFilesFolders.Add(o as string);
      }
      return allValidFilesFolders;
    }


    /// <summary>
    /// A path is valid if it is an existing file whose extension matches, or, when includeFolders
    /// is true, an existing directory. A null or empty requiredExtension accepts any file.
    /// </summary>
    private static bool IsValidPath(string path, bool includeFolders, string requiredExtension)
    {
      bool hasValidExtension = string.IsNullOrEmpty(requiredExtension);

      // Because && binds tighter than ||, this reads as (file exists and extension matches) or
      // (folders allowed and directory exists). Path.GetExtension includes the dot, so
      // requiredExtension ".csv" matches "data.CSV" with the case ignored, but "csv" would not
      // match.
      return File.Exists(path)
             && (hasValidExtension || (!hasValidExtension && string.Compare(Path.GetExtension(path), requiredExtension, StringComparison.InvariantCultureIgnoreCase) == 0))
                    || (includeFolders && Directory.Exists(path));
    }
    /// <summary>
    /// Returns null when values match or when not in test mode. Otherwise it returns the message
    /// plus a reason, so callers treat any non-null result as a failure text.
    /// </summary>
    internal static string AssertDefaultValueEqual(object expected, object actual, SupportedEsriFieldType selectedDataType, string message)
    {
      if (!FrameworkApplication.TestMode)
        return null;

      // Normalize nulls
      if (expected == null && actual == null)
        return null;

      // Exactly one side is null at this point, because both-null was handled just above.
      if (expected == null || actual == null)
        return $"{message} | One value is null (expected: {expected ?? "null"}, actual: {actual ?? "null"})";

      switch (selectedDataType)
      {
        // The direct DateTime casts throw InvalidCastException if either value is another type.
        // Milliseconds are ignored, so 10:15:30.250 equals 10:15:30.900.
        case SupportedEsriFieldType.TimeOnly:
          // Only compare the time portion
          var expectedTime = ((DateTime)expected).TimeOfDay;
          var actualTime = ((DateTime)actual).TimeOfDay;
          if (expectedTime.Hours != actualTime.Hours ||
              expectedTime.Minutes != actualTime.Minutes ||
              expectedTime.Seconds != actualTime.Seconds)
            return $"{message} | TimeOnly value mismatch (expected: {expectedTime:hh\\:mm\\:ss}, actual: {actualTime:hh\\:mm\\:ss})";
          break;
        // A value that is not a DateTime is replaced by default(DateTime), whose Date is
        // 0001-01-01. Two non-DateTime values therefore compare equal here.
        case SupportedEsriFieldType.DateOnly:
          // Only compare the date portion
          if (!(expected is DateTime expectedDate ? expectedDate.Date : default) .Equals(actual is DateTime actualDate ? actualDate.Date : default))
            return $"{message} | DateOnly value mismatch.";
          break;
        case SupportedEsriFieldType.TimestampOffset:
          if (expected is DateTimeOffset exp && actual is DateTimeOffset act)
          {
            // The files we create have a nasty habit of having what presents as current DateTimes, but the milleseconds
            // presents as z000, where as when you then read it from a deserialized provenance.json, it's z0000000
            // Test fails because of this. So we're only going to compare to Millisecond Precision here.
            exp = exp.AddTicks(-(exp.Ticks % TimeSpan.TicksPerMillisecond));
            // Subtracting Ticks modulo TicksPerMillisecond truncates to whole milliseconds. A
            // value ending in 1234567 ticks becomes 1230000, so 123.4567 ms and 123.0000 ms both
            // compare as 123 ms. DateTimeOffset.Equals compares the UTC instants, so equal moments
            // with different offsets match.
            act = act.AddTicks(-(act.Ticks % TimeSpan.TicksPerMillisecond));
            if (!exp.Equals(act))
              return $"{message} | TimestampOffset value mismatch (millisecond precision).";
          }
          else if (!expected.Equals(actual))
            return $"{message} | TimestampOffset value mismatch (type mismatch).";
          break;
        default:
          // object.Equals on boxed values also compares type, so an int 5 and a long 5 are
          // reported as a mismatch.
          if (!expected.Equals(actual))
            return $"{message} | Default value mismatch.";
          break;
      }
      return null;
    }

    internal static string AssertDefaultValueEqual(object expected, object actual, DataType selectedDataType, string message)
    {
      // Forwards by casting the field type's numeric enum value to SupportedEsriFieldType, so the
      // two enums must share numbering for the comparison case to be right.
      return AssertDefaultValueEqual(expected, actual, (SupportedEsriFieldType)selectedDataType.FieldType, message);
    }
    

    /// <summary>
    /// Strips backtick quoting from an openCypher name. Lone backticks are dropped and each doubled
    /// backtick becomes one literal backtick, so "`a``b`" becomes "a`b". Input shorter than two
    /// characters, or not starting with a backtick, throws.
    /// </summary>
    internal static string UnquoteOpenCypherName(string quotedPlaceholderVariableName)
    {
      if (quotedPlaceholderVariableName.Length < 2)
        throw new Exception("quoted name is too short: " + quotedPlaceholderVariableName);

      if (quotedPlaceholderVariableName[0] != '`')
        throw new Exception("quoted name des not start with a backtick: " + quotedPlaceholderVariableName);

      string placeholderVariableName = String.Empty;
      bool previewCharWasBacktick = false;

      // previewCharWasBacktick records a pending unpaired backtick. A second backtick right after
      // it is the escaped form, and any other character means the pending one was a quote
      // delimiter and is discarded.
      foreach (char c in quotedPlaceholderVariableName)
      {
        bool isBacktick = (c == '`');

        if (isBacktick)
        {
          if (previewCharWasBacktick)
          {
            // Copy the backtick in the middle, because it is escaped (by doubling it).
            placeholderVariableName += c;
            previewCharWasBacktick = false;
            // The flag is cleared and the loop skips the update below. Without this, "```" would
            // be read as an escape followed by another escape.
            continue;
          }
        }
        else
        {
          placeholderVariableName += c;
        }
        previewCharWasBacktick = isBacktick;
      }
      return placeholderVariableName;
    }

    /// <summary>
    /// Builds a template holding an Int64EditBox bound two-way to bindingPath on dataContext. Its
    /// range comes from CalculateMinMax for the given field type.
    /// </summary>
    public static DataTemplate CreateBigIntegerEditBoxDataTemplate(string bindingPath, object dataContext, string propName, quaraRel.esriFieldType type)
    {
      var factoryBigIntegerValue = new FrameworkElementFactory(typeof(QuaneniaSoftware.Windows.Controls.Editors.Int64EditBox));

      // The data context is set explicitly, so bindingPath resolves against the supplied object
      // rather than whatever item the template is applied to.
      factoryBigIntegerValue.SetValue(FrameworkElement.DataContextProperty, dataContext);

      // propName is appended to the automation id so UI tests can tell one property editor from
      // another in the same view.
      factoryBigIntegerValue.SetValue(AutomationProperties.AutomationIdProperty, "provenanceBigIntegerEditorTextBox_" + propName);
      factoryBigIntegerValue.SetValue(AutomationProperties.NameProperty, Resources.Value);

      factoryBigIntegerValue.SetValue(KnowledgeGraphTextBoxBehaviour.FocusOnLoadedProperty, true);

      var valueBinding = new Binding(bindingPath)
      {
        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
        Mode = System.Windows.Data.BindingMode.TwoWay,
        NotifyOnValidationError = true
      };

      factoryBigIntegerValue.SetBinding(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<long>.ValueProperty, valueBinding);

      // The min and max are cast to long to match the Int64EditBox range property type.
      var (min, max) = CalculateMinMax(type);

      factoryBigIntegerValue.SetValue(Int64EditBox.MinimumProperty, (long)min);
      factoryBigIntegerValue.SetValue(Int64EditBox.MaximumProperty, (long)max);

      //This property is used to specify when a control should be allowed to commit its value.
      //Set this to Change, Hit Enter, Lost Focus
      factoryBigIntegerValue.SetValue(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<long>.CommitTriggersProperty, PartEditBoxCommitTriggers.Change | PartEditBoxCommitTriggers.EnterKey | PartEditBoxCommitTriggers.LostFocus);

      DataTemplate template = new DataTemplate
      {
        VisualTree = factoryBigIntegerValue
      };
      return template;
    }

    /// <summary>
    /// Same pattern as the big integer template, using a DoubleEditBox. Its converter maps between
    /// a nullable single-precision source value and the editor's double.
    /// </summary>
    public static DataTemplate CreateDoubleEditBoxDataTemplate(string bindingPath, object dataContext, string propName, quaraRel.esriFieldType type)
    {
      var factoryDoubleValue = new FrameworkElementFactory(typeof(QuaneniaSoftware.Windows.Controls.Editors.DoubleEditBox));

      factoryDoubleValue.SetValue(FrameworkElement.DataContextProperty, dataContext);

      factoryDoubleValue.SetValue(AutomationProperties.AutomationIdProperty, "provenanceDoubleEditorTextBox_" + propName);
      factoryDoubleValue.SetValue(AutomationProperties.NameProperty, Resources.Value);

      factoryDoubleValue.SetValue(KnowledgeGraphTextBoxBehaviour.FocusOnLoadedProperty, true);

      var valueBinding = new Binding(bindingPath)
      {
        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
        Mode = System.Windows.Data.BindingMode.TwoWay,
        Converter = new NullableSingleToDoubleConverter(),
        NotifyOnValidationError = true
      };
      factoryDoubleValue.SetBinding(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<double>.ValueProperty, valueBinding);

      var (minobj, maxobj) = CalculateMinMax(type);
      factoryDoubleValue.SetValue(DoubleEditBox.MinimumProperty, minobj);
      factoryDoubleValue.SetValue(DoubleEditBox.MaximumProperty, maxobj);

      //This property is used to specify when a control should be allowed to commit its value.
      //Set this to Change, Hit Enter, Lost Focus
      factoryDoubleValue.SetValue(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<double>.CommitTriggersProperty, PartEditBoxCommitTriggers.Change | PartEditBoxCommitTriggers.EnterKey | PartEditBoxCommitTriggers.LostFocus);

      DataTemplate template = new DataTemplate
      {
        VisualTree = factoryDoubleValue
      };
      return template;
    }

    /// <summary>
    /// Same pattern, using an Int32EditBox. The converter maps a nullable 16-bit source value to
    /// the editor's int.
    /// </summary>
    public static DataTemplate CreateIntegerEditBoxDataTemplate(string bindingPath, object dataContext, string propName, quaraRel.esriFieldType type)
    {
      var factoryIntegerValue = new FrameworkElementFactory(typeof(QuaneniaSoftware.Windows.Controls.Editors.Int32EditBox));

      factoryIntegerValue.SetValue(FrameworkElement.DataContextProperty, dataContext);

      factoryIntegerValue.SetValue(AutomationProperties.AutomationIdProperty, "provenanceSmallIntegerEditorTextBox_" + propName);
      factoryIntegerValue.SetValue(AutomationProperties.NameProperty, Resources.Value);

      factoryIntegerValue.SetValue(KnowledgeGraphTextBoxBehaviour.FocusOnLoadedProperty, true);

      var valueBinding = new Binding(bindingPath)
      {
        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
        Mode = System.Windows.Data.BindingMode.TwoWay,
        Converter = new NullableInt16ToInt32Converter(),
        NotifyOnValidationError = true
      };
      factoryIntegerValue.SetBinding(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<int>.ValueProperty, valueBinding);

      var (minobj, maxobj) = CalculateMinMax(type);
      // A conditional expression of int and short has type int, so both branches end up as int
      // when stored in the property.
      factoryIntegerValue.SetValue(Int32EditBox.MinimumProperty, type == quaraRel.esriFieldType.esriFieldTypeInteger ? (int)minobj : (short)minobj);
      factoryIntegerValue.SetValue(Int32EditBox.MaximumProperty, type == quaraRel.esriFieldType.esriFieldTypeInteger ? (int)maxobj : (short)maxobj);

      //This property is used to specify when a control should be allowed to commit its value.
      //Set this to Change, Hit Enter, Lost Focus
      factoryIntegerValue.SetValue(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<int>.CommitTriggersProperty, PartEditBoxCommitTriggers.Change | PartEditBoxCommitTriggers.EnterKey | PartEditBoxCommitTriggers.LostFocus);

      DataTemplate template = new DataTemplate
      {
        VisualTree = factoryIntegerValue
      };
      return template;
    }

    /// <summary>
    /// GUID editor template with the same binding setup. The converter maps between a nullable
    /// string source and a Guid, and no range is set.
    /// </summary>
    public static DataTemplate CreateGuidEditBoxDataTemplate(string bindingPath, object dataContext, string propName)
    {
      var factoryGuidValue = new FrameworkElementFactory(typeof(QuaneniaSoftware.Windows.Controls.Editors.GuidEditBox));

      factoryGuidValue.SetValue(FrameworkElement.DataContextProperty, dataContext);

      factoryGuidValue.SetValue(AutomationProperties.AutomationIdProperty, "provenanceGUIDEditorTextBox_" + propName);
      factoryGuidValue.SetValue(AutomationProperties.NameProperty, Resources.Value);

      factoryGuidValue.SetValue(KnowledgeGraphTextBoxBehaviour.FocusOnLoadedProperty, true);

      var valueBinding = new Binding(bindingPath)
      {
        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
        Mode = System.Windows.Data.BindingMode.TwoWay,
        NotifyOnValidationError = true,
        Converter = new NullableStringToGuidConverter()
      };
      factoryGuidValue.SetBinding(QuaneniaSoftware.Windows.Controls.Editors.PartEditBoxBase<Guid>.ValueProperty, valueBinding);

      DataTemplate template = new DataTemplate
      {
        VisualTree = factoryGuidValue

      };
      return template;
    }

    /// <summary>
    /// Builds a DateTimePicker template. The Date property is always bound, and when the path ends
    /// in a ".Date" member the sibling offset and display-flag properties are bound too.
    /// </summary>
    public static DataTemplate CreateDateTimePickerDataTemplate(string bindingPath, object dataContext, string propName)
    {
      var factoryDateTimeValue = new FrameworkElementFactory(typeof(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker));

      factoryDateTimeValue.SetValue(FrameworkElement.DataContextProperty, dataContext);
      // The picker is made focusable so the focus-on-load and select-all behaviours can act on it.
      factoryDateTimeValue.SetValue(UIElement.FocusableProperty, true);
      factoryDateTimeValue.SetValue(KnowledgeGraphTextBoxBehaviour.SelectAllOnFocusProperty, true);
      factoryDateTimeValue.SetValue(KnowledgeGraphTextBoxBehaviour.FocusOnLoadedProperty, true);
      factoryDateTimeValue.SetValue(AutomationProperties.AutomationIdProperty, "provenanceDateEditorTextBox_" + propName);
      factoryDateTimeValue.SetValue(AutomationProperties.NameProperty, Resources.Value);

      var valueBinding = new Binding(bindingPath)
      {
        UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
        Mode = System.Windows.Data.BindingMode.TwoWay,
        NotifyOnValidationError = true
      };
      factoryDateTimeValue.SetBinding(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker.DateProperty, valueBinding);

      // we need to bind to the other properties in the object as well:
      var bindingParts = bindingPath.Split(new string[] { ".Date" }, StringSplitOptions.None);
      // For "Items[2].Date" the split gives "Items[2]" and an empty string, so Offset and the
      // Show* flags bind to "Items[2].Offset" and so on. A path without ".Date" gives one part and
      // skips these bindings. A second ".Date" occurrence gives three parts and also skips them.
      if (bindingParts.Length == 2)
      {
        var offsetBinding = new Binding(bindingParts[0] + ".Offset")
        {
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
          Mode = System.Windows.Data.BindingMode.TwoWay,
          NotifyOnValidationError = true
        };
        factoryDateTimeValue.SetBinding(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker.OffsetProperty, offsetBinding);

        // No Mode is set on the Show* bindings, so the dependency property's default binding mode
        // applies. Only Date and Offset are bound explicitly two-way.
        var showOffsetBinding = new Binding(bindingParts[0] + ".ShowOffset")
        {
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
          NotifyOnValidationError = true
        };
        factoryDateTimeValue.SetBinding(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker.ShowOffSetProperty, showOffsetBinding);

        var showDateBinding = new Binding(bindingParts[0] + ".ShowDate")
        {
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
          NotifyOnValidationError = true
        };
        factoryDateTimeValue.SetBinding(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker.ShowDateProperty, showDateBinding);

        var showTimeBinding = new Binding(bindingParts[0] + ".ShowTime")
        {
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
          NotifyOnValidationError = true
        };
        factoryDateTimeValue.SetBinding(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker.ShowTimeProperty, showTimeBinding);

        var showMillisecondsBinding = new Binding(bindingParts[0] + ".ShowMilliseconds")
        {
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
          NotifyOnValidationError = true
        };
        factoryDateTimeValue.SetBinding(ArcGIS.Desktop.Internal.Framework.Controls.DateTimePicker.ShowMillisecondsProperty, showMillisecondsBinding);
      }

      DataTemplate template = new DataTemplate
      {
        VisualTree = factoryDateTimeValue
      };
      return template;
    }

    /// <summary>
    /// Builds a combo box template for choosing a coded domain value. dc supplies CurrentCodedValue
    /// and DomainDataHolder.CodedValues. When isSourceType is true, dc1 is kept in Tag and
    /// selection changes and lost focus are forwarded to ProvenanceHelper.
    /// </summary>
    public static DataTemplate CreateDomainValueEditorDataTemplate(object dc, bool isSourceType, object dc1)
    {

      //Set up a trigger to open the combobox drop down whenever the combo box gets focus

      var focusStyle = new Style(typeof(PreviewComboBox), (Style)Application.Current.FindResource(typeof(ComboBox)));
      // The trigger opens the drop-down whenever keyboard focus is inside the combo box, so
      // focusing it with Tab shows the list at once. The style is based on the application's
      // ComboBox style to keep its look.
      var focusTrigger = new Trigger
      {
        Property = UIElement.IsKeyboardFocusWithinProperty,
        Value = true
      };
      focusTrigger.Setters.Add(new Setter(ComboBox.IsDropDownOpenProperty, true));
      focusStyle.Triggers.Add(focusTrigger);

      var factoryCodedValueComboBox = new FrameworkElementFactory(typeof(PreviewComboBox));
      factoryCodedValueComboBox.SetValue(FrameworkElement.NameProperty, "domainCodedValueComboBox");
      factoryCodedValueComboBox.SetValue(FrameworkElement.HeightProperty, 24.0);
      factoryCodedValueComboBox.SetValue(FrameworkElement.MarginProperty, new Thickness(1));
      factoryCodedValueComboBox.SetValue(ComboBox.StaysOpenOnEditProperty, false);
      factoryCodedValueComboBox.SetValue(KnowledgeGraphTextBoxBehaviour.FocusOnLoadedProperty, true);

      factoryCodedValueComboBox.SetValue(FrameworkElement.DataContextProperty, new Binding() { Source = dc });
      // Only source-type editors get the Tag and event handlers. Other editors rely on the
      // SelectedItem binding and the auto-commit behaviour alone.
      if (isSourceType)
      {
        factoryCodedValueComboBox.SetValue(FrameworkElement.TagProperty, dc1);
        factoryCodedValueComboBox.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnValueChangedEvent));
        factoryCodedValueComboBox.AddHandler(UIElement.LostFocusEvent, new RoutedEventHandler(OnLostFocus));
      }

      factoryCodedValueComboBox.SetValue(ComboBoxAutoCommitBehavior.IsEnabledProperty, true);

      // SelectedItem and ItemsSource resolve against the data context set above, so dc must expose
      // these two paths.
      Binding itemIDsBinding = new Binding("CurrentCodedValue");
      factoryCodedValueComboBox.SetBinding(Selector.SelectedItemProperty, itemIDsBinding);

      Binding itemsSourceBinding = new Binding("DomainDataHolder.CodedValues");
      factoryCodedValueComboBox.SetBinding(ItemsControl.ItemsSourceProperty, itemsSourceBinding);

      factoryCodedValueComboBox.SetValue(FrameworkElement.StyleProperty, focusStyle);

      DataTemplate codedValueTemplate = new DataTemplate();
      var factoryTextBlock = new FrameworkElementFactory(typeof(TextBlock));
      factoryTextBlock.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
      factoryTextBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(1));
      factoryTextBlock.SetValue(AutomationProperties.AutomationIdProperty, "DomainValueEditorTemplate_TextBlock");
      var style = new Style(typeof(TextBlock), (Style)(Application.Current.FindResource("RegularText")));
      // Each item shows its Description by default. The data trigger below switches the text to
      // Value when the owning combo box's data context sets ShowDomainCodeDescription to false.
      var binding = new Binding("Description");
      style.Setters.Add(new Setter(TextBlock.TextProperty, binding));
      var trigger = new DataTrigger
      {
        Binding = new Binding()
        {
          Path = new PropertyPath("DataContext.ShowDomainCodeDescription"),
          RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(PreviewComboBox), 1),
          UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
        },
        Value = false
      };
      // A style trigger setter takes precedence over the style's plain setter while the trigger is
      // active, so Value replaces Description only while the flag is false.
      trigger.Setters.Add(new Setter(TextBlock.TextProperty, new Binding("Value")));
      style.Triggers.Add(trigger);

      factoryTextBlock.SetValue(FrameworkElement.StyleProperty, style);


      codedValueTemplate.VisualTree = factoryTextBlock;
      factoryCodedValueComboBox.SetValue(ItemsControl.ItemTemplateProperty, codedValueTemplate);

      DataTemplate dataTemplate = new DataTemplate
      {
        VisualTree = factoryCodedValueComboBox
      };

      return dataTemplate;
    }


    /// <summary>
    /// Passes the combo box that lost focus to ProvenanceHelper so the chosen value can be applied.
    /// This handler is attached only for source-type editors.
    /// </summary>
    private static void OnLostFocus(object sender, RoutedEventArgs e)
    {
      ProvenanceHelper.MakeComboBoxSelection(sender);
    }

    /// <summary>
    /// Runs the same selection handling as lost focus on every SelectionChanged event of
    /// source-type combo boxes. The event arguments are not used.
    /// </summary>
    private static void OnValueChangedEvent(object sender, SelectionChangedEventArgs e)
    {
      ProvenanceHelper.MakeComboBoxSelection(sender);
    }


  }


}
