/*
 * Provides WPF one-way converters that return true when the bound object is a ProjectTemplate of a
 * given type. The base class does the test, and each subclass supplies only the expected template
 * type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Intelligence.Configuration.Converters
{
  [ValueConversion(typeof(BackstageProject), typeof(bool))]
  internal abstract class IsProjectTemplateTypeConverter : IValueConverter
  {
    /// <summary>
    /// Each subclass returns the template type that counts as a match.
    /// </summary>
    protected abstract ProjectTemplate.TemplateType ExpectedProjectTemplateType { get; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        // Null or any non-ProjectTemplate value gives false instead of throwing.
        if (value is not ProjectTemplate projectType)
          return false;

        return projectType.ProjectTemplateType.Equals(ExpectedProjectTemplateType);
      }
      catch (Exception)
      {
        // Any exception while reading the template type also produces false, so the binding never
        // fails.
        return false;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Bindings using these converters must be one-way.
      throw new NotImplementedException();
    }
  }

  [ValueConversion(typeof(ProjectTemplate.TemplateType), typeof(bool))]
  internal class IsMapProjectTemplateTypeConverter : IsProjectTemplateTypeConverter
  {
    /// <summary>
    /// Matches Map templates.
    /// </summary>
    protected override ProjectTemplate.TemplateType ExpectedProjectTemplateType { get; } = ProjectTemplate.TemplateType.Map;
  }

  [ValueConversion(typeof(ProjectTemplate.TemplateType), typeof(bool))]
  internal class IsUntitledProjectTemplateTypeConverter : IsProjectTemplateTypeConverter
  {
    /// <summary>
    /// Matches Untitled templates.
    /// </summary>
    protected override ProjectTemplate.TemplateType ExpectedProjectTemplateType { get; } = ProjectTemplate.TemplateType.Untitled;
  }
}
