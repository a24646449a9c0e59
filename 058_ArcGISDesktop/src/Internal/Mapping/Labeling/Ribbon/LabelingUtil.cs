using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  /// <summary>
  /// The labeling controls' view of the active contents' label class selection, and the label class commands they start.
  /// </summary>
  internal static class LabelingUtil
  {
    /// <summary>The label class the labeling controls work on (see MapTOC.MostRecentlySelectedLabelClass).</summary>
    internal static LabelClass MapTOC_MostRecentlySelectedLabelClass => MappingModule.ActiveTOC?.MostRecentlySelectedLabelClass;

    /// <summary>Whether the contents give the labeling controls a label class to work on.</summary>
    internal static bool MapTOC_MostRecentlySelectedLabelClass_IsInitialised => MapTOC_MostRecentlySelectedLabelClass != null;

    internal static bool MapTOC_HasSelectedLabelClass => MapTOC_MostRecentlySelectedLabelClass_IsInitialised;

    private static int SelectedLabelClassCount => MappingModule.ActiveTOC?.SelectedLabelClasses?.Count ?? 0;

    internal static bool IsSingleLabelClassSelection => MapTOC_HasSelectedLabelClass && SelectedLabelClassCount <= 1;

    internal static bool IsMultipleLabelClassSelection => SelectedLabelClassCount > 1;

    internal static bool IsFeatureLayerSelected => MappingModule.ActiveTOC?.MostRecentlySelectedLayer is FeatureLayer;

    /// <summary>The name of the property the expression reads (x => x.Name gives "Name").</summary>
    internal static string LambdaToString<T>(Expression<Func<T, object>> expression)
    {
      var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
      return (body as MemberExpression)?.Member.Name;
    }

    /// <summary>The label class of the name (any case), null when none has it.</summary>
    internal static LabelClass FindLabelClassByName(IEnumerable<LabelClass> labelClasses, string name) =>
      name == null ? null : labelClasses?.FirstOrDefault(lc => string.Equals(lc.Name, name, StringComparison.CurrentCultureIgnoreCase));

    /// <summary>
    /// Whether the layer's symbology can give label classes: it draws unique values or graduated colors or symbols of its fields
    /// (not of an expression).
    /// </summary>
    internal static Task<bool> CanImportFromSymbologyAsync(FeatureLayer featureLayer)
    {
      if (featureLayer == null)
        return Task.FromResult(false);
      return QueuedTask.Run(() => SymbologyClasses(featureLayer.GetRendererWorkerThread()).Any());
    }

    /// <summary>Asks the name of a new label class of the layer and has the labeling service create it.</summary>
    internal static void ShowCreateLabelClassDialog(FeatureLayer featureLayer)
    {
      if (featureLayer == null)
        return;
      var nameBox = new TextBox { Text = LabelClassTabRes.CreateNewLabelClassPlaceholder, MinWidth = 240, Margin = new Thickness(0, 6, 0, 10) };
      var ok = new Button { Content = LabelClassTabRes.OK, IsDefault = true, MinWidth = 70, Margin = new Thickness(0, 0, 6, 0) };
      var cancel = new Button { Content = LabelClassTabRes.Cancel, IsCancel = true, MinWidth = 70 };
      var buttons = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
      buttons.Children.Add(ok);
      buttons.Children.Add(cancel);
      var content = new StackPanel { Margin = new Thickness(12) };
      content.Children.Add(new TextBlock { Text = LabelClassTabRes.CreateNewLabelClassMessage });
      content.Children.Add(nameBox);
      content.Children.Add(buttons);
      var window = new Window
      {
        Title = LabelClassTabRes.CreateNewLabelClassTitle, Content = content, SizeToContent = SizeToContent.WidthAndHeight,
        ResizeMode = ResizeMode.NoResize, WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = Application.Current?.MainWindow
      };
      ok.Click += (sender, e) => window.DialogResult = true;
      if (window.ShowDialog() != true)
        return;

      var name = nameBox.Text?.Trim();
      if (string.IsNullOrEmpty(name))
        return;
      if (FindLabelClassByName(featureLayer.LabelClasses, name) != null)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(LabelClassTabRes.ErrorDuplicateLabelClassName, LabelClassTabRes.CreateNewLabelClassTitle);
        return;
      }
      QueuedTask.Run(() => ServiceManager.Find<ILabelingService>()?.CreateLayerLabelClass(Project.Current.GetID(), featureLayer.Map?.URI, featureLayer.URI, name));
    }

    /// <summary>
    /// Gives the layer a label class for each class of its symbology that no label class has the name of: a copy of its first
    /// label class, named after the symbology class and labeling only its features.
    /// </summary>
    internal static Task ShowCreateLabelClassesFromSymbologyDialog(FeatureLayer featureLayer)
    {
      if (featureLayer == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var definition = featureLayer.GetDefinition() as CIMGeoFeatureLayerBase;
        if (definition?.LabelClasses == null || definition.LabelClasses.Length == 0)
          return;
        var labelClasses = definition.LabelClasses.ToList();
        foreach (var (name, whereClause) in SymbologyClasses(definition.Renderer))
        {
          if (string.IsNullOrEmpty(name) || labelClasses.Any(lc => string.Equals(lc.Name, name, StringComparison.CurrentCultureIgnoreCase)))
            continue;
          var labelClass = definition.LabelClasses[0].Clone();
          labelClass.Name = name;
          labelClass.WhereClause = whereClause;
          labelClasses.Add(labelClass);
        }
        if (labelClasses.Count == definition.LabelClasses.Length)
          return;
        definition.LabelClasses = labelClasses.ToArray();
        featureLayer.SetDefinition(definition);
      });
    }

    /// <summary>
    /// The classes of a unique value or class breaks renderer of fields: each class's label and the where clause of its features.
    /// </summary>
    internal static IEnumerable<(string name, string whereClause)> SymbologyClasses(CIMRenderer renderer)
    {
      if (renderer is CIMUniqueValueRenderer uniqueValues && uniqueValues.ValueExpressionInfo == null && uniqueValues.Fields?.Length > 0)
      {
        var fields = uniqueValues.Fields;
        foreach (var valueClass in (uniqueValues.Groups ?? new CIMUniqueValueGroup[0]).SelectMany(g => g.Classes ?? new CIMUniqueValueClass[0]))
        {
          var clauses = (valueClass.Values ?? new CIMUniqueValue[0])
            .Where(v => v.FieldValues?.Length == fields.Length)
            .Select(v => string.Join(" AND ", fields.Select((field, i) => $"{field} = '{v.FieldValues[i]?.Replace("'", "''")}'")))
            .ToList();
          if (clauses.Count > 0)
            yield return (valueClass.Label, clauses.Count == 1 ? clauses[0] : string.Join(" OR ", clauses.Select(c => $"({c})")));
        }
      }
      else if (renderer is CIMClassBreaksRendererBase classBreaks && !string.IsNullOrEmpty(classBreaks.Field))
      {
        double lower = classBreaks.MinimumBreak;
        bool first = true;
        foreach (var classBreak in classBreaks.Breaks ?? new CIMClassBreak[0])
        {
          var low = lower.ToString("R", CultureInfo.InvariantCulture);
          var high = classBreak.UpperBound.ToString("R", CultureInfo.InvariantCulture);
          yield return (classBreak.Label, $"{classBreaks.Field} {(first ? ">=" : ">")} {low} AND {classBreaks.Field} <= {high}");
          lower = classBreak.UpperBound;
          first = false;
        }
      }
    }
  }
}
