/*
 * WPF binding converter that turns an ArcGIS geometry Unit into a localized label from the
 * reviewer rules resource strings. It compares the unit's Name against a fixed set of linear units
 * plus degrees. Conversion runs one way only.
 */
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  class SearchDistanceUnitConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null or a value whose text is empty yields null, which stops the Name lookups below from
      // running on nothing.
      if (value == null || value.ToString() == string.Empty)
      {
        return null;
      }

      // Any other non-null type that is not a Unit throws InvalidCastException here.
      ArcGIS.Core.Geometry.Unit unit = (ArcGIS.Core.Geometry.Unit)value;

      // Matching is by Name with ordinal string equality, so a distinct Unit instance carrying the
      // same name still maps to the same label.
      if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Kilometers.Name)
      {
        return ReviewerRulesRes.UnitKilometer;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Meters.Name)
      {
        return ReviewerRulesRes.UnitMeter;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Decimeters.Name)
      {
        return ReviewerRulesRes.UnitDecimeter;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Centimeters.Name)
      {
        return ReviewerRulesRes.UnitCentimeter;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Millimeters.Name)
      {
        return ReviewerRulesRes.UnitMillimeter;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.NauticalMiles.Name)
      {
        return ReviewerRulesRes.UnitNauticalMile;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Miles.Name)
      {
        return ReviewerRulesRes.UnitMile;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Yards.Name)
      {
        return ReviewerRulesRes.UnitYard;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Feet.Name)
      {
        return ReviewerRulesRes.UnitFeet;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Inches.Name)
      {
        return ReviewerRulesRes.UnitInches;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.AngularUnit.Degrees.Name)
      {
        return ReviewerRulesRes.UnitDecimalDegree;
      }
      else if (unit.Name == ArcGIS.Core.Geometry.LinearUnit.Points.Name)
      {
        return ReviewerRulesRes.UnitPoint;
      }          

      // An unmatched unit is returned unchanged, so the binding receives the Unit object rather
      // than a string.
      return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Converting back always throws, so this converter suits only one-way bindings.
      throw new NotSupportedException();
    }
  }
}
