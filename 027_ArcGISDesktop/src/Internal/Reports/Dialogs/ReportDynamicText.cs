using System;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ArcGIS.Core.CIM;
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Core.Data;
using ServiceContracts;

using ArcGIS.Desktop.Layouts; //For Element
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using FieldType = ArcGIS.Core.Data.FieldType;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  /// <summary>
  /// Builds and parses report placeholders of the form &lt;dyn type="report" property="..."
  /// field="..."/&gt;. A placeholder counts as report text only when its type is "report", its
  /// property matches a known ReportTextProperties text, and it either names a field or is a page
  /// or report-name property.
  /// </summary>
  public class ReportDynamicText
  {
    #region Required report text keywords for Element.Graphic.Text property
    /// <summary>
    /// These values are matched against parsed attribute names and values with ordinal,
    /// case-sensitive equality, so changing one breaks reading of placeholders already saved in
    /// layouts.
    /// </summary>
    public const string TypeText = "type";//Example: <dyn type="report" .../>
    public const string ReportTypeText = "report";
    public const string PropertyText = "property";//Example: <dyn type="report" property="field-value" ... />
    public const string ValuePropertyText = "field-value";
    public const string NamePropertyText = "field-name";
    public const string CountPropertyText = "field-count";
    public const string MinPropertyText = "field-min";
    public const string MaxPropertyText = "field-max";
    public const string MeanPropertyText = "field-mean";
    public const string MedianPropertyText = "field-median";
    public const string SumPropertyText = "field-sum";
    public const string StdDevPropertyText = "field-stddev";
    public const string CurrentPagePropertyText = "current-page";
    public const string TotalPagesPropertyText = "total-pages";
    public const string SubreportNamePropertyText = "subreport-name";
    public const string RelatedReportNamePropertyText = "related-report-name";

    //For Element.Graphic.SourceURL property for new vector graphics
    public const string ValueFieldPropertyText = "field";//Example: data:image/svg+xml;utf8,<svg...><dyn type="report" property="field-value" field="STATUS"/>...</svg>
    /// <summary>
    /// Holds an XML-encoded Arcade expression in a vector graphic's SourceURL; it is decoded before
    /// its field names are queried.
    /// </summary>
    public const string ArcadeFieldPropertyText = "arcade";
    public const string StatValuePropertyText = "stat-field-value";
    public const string GroupValuePropertyText = "group-field-value";
    public const string NumericFieldPropertyText = "numeric-";
    public const string DateFieldPropertyText = "date-";
    public const string TextFieldPropertyText = "text-";
    public const string RelateNamePropertyText = "relate-name";

    #endregion

    private ReportTextProperties _property;
    private string _fieldName;
    private bool _addStatLabel = false;

    /// <summary>
    /// Creates a Report dynamic text object with the given property and field name
    /// </summary>
    /// <param name="property">Property enum value</param>
    /// <param name="fieldName">Field name</param>
    /// <remarks>This is used for creating text dynamically in the UIs</remarks>
    /// <example>
    /// var reportText = new ReportDynamicText(ReportTextProperties.Value, "MyField") //For <dyn type="report" property="field-value" field="MyField"/>
    /// var reportText = new ReportDynamicText(ReportTextProperties.Min, "MyNumericField") //For <dyn type="report" property="field-min" field="MyNumericField"/>
    /// </example>
    public ReportDynamicText(ReportTextProperties property, string fieldName = null)
    {
      _property = property;
      _fieldName = fieldName;
    }

    /// <summary>
    /// Used when parsing a report dynamic xml text and creating a ReportDynamicText object
    /// </summary>
    /// <param name="props">Dictionary of attribute name/value pairs</param>
    /// <exception cref="ArgumentException"></exception>
    /// <example>
    /// var parsedProps = new Dictionary&lt;string, string&gt;() {{"type", "report"}, {"property", "field-value"}, {"field", "STATUS"}}; 
    /// var reportText = new ReportDynamicText(parsedProps) //For <dyn type="report" property="field-value" field="STATUS"/>
    /// </example>
    public ReportDynamicText(Dictionary<string, string> props)
    {
      // GetReportPropertyValues returns (null, null) when the type attribute is not "report", so
      // foreign dyn tags fail the check below instead of being read as report text.
      var keyValuePairs = GetReportPropertyValues(props);
      if (!IsReportText(keyValuePairs))
        throw new ArgumentException(@"Properties are not valid ReportText entries", @"props");

      // Safe to unwrap because IsReportText has confirmed Item1 has a value.
      _property = keyValuePairs.Item1.Value;
      _fieldName = keyValuePairs.Item2;
    }

    /// <summary>
    /// Get/set the report text property
    /// </summary>
    public ReportTextProperties Property
    {
      get { return _property; }
      set { _property = value; }
    }

    /// <summary>
    /// Returns whether the report text property is Value or Count
    /// </summary>
    public bool IsTextFieldProperty
    {
      // Only Value and Count can apply to text fields; the other statistics need numeric input.
      get { return _property == ReportTextProperties.Value || _property == ReportTextProperties.Count; }
    }

    /// <summary>
    /// Get/set the field name. Should be used when the Property is one of the following:
    /// ReportTextProperties.Value
    /// ReportTextProperties.FieldName
    /// ReportTextProperties.Count
    /// ReportTextProperties.Min
    /// ReportTextProperties.Max
    /// ReportTextProperties.Mean
    /// ReportTextProperties.Median
    /// ReportTextProperties.Sum
    /// ReportTextProperties.StdDev
    /// </summary>
    public string FieldName
    {
      get { return _fieldName; }
      set { _fieldName = value; }
    }

    /// <summary>
    /// Used when setting DynamicText to add the StatisticProperty as a label to the text
    /// "Min: {field-min field="..."}"
    /// </summary>
    public bool AddStatLabel
    {
      get { return _addStatLabel; }
      set { _addStatLabel = value; }
    }


    /// <example>
    /// returns dynamic text for Value:      &lt;dyn type="report" property="field-value" field="MyField"/&gt;
    /// returns dynamic text for Name:       &lt;dyn type="report" property="field-name" field="MyField"/&gt;
    /// returns dynamic text for Count:      &lt;dyn type="report" property="field-count" field="MyField"/&gt;
    /// returns dynamic text for Min:        &lt;dyn type="report" property="field-min" field="MyField"/&gt;
    /// returns dynamic text for Max:        &lt;dyn type="report" property="field-max" field="MyField"/&gt;
    /// returns dynamic text for Mean:       &lt;dyn type="report" property="field-mean" field="MyField"/&gt;
    /// returns dynamic text for Sum:        &lt;dyn type="report" property="field-sum" field="MyField"/&gt;
    /// returns dynamic text for StdDev:     &lt;dyn type="report" property="field-stddev" field="MyField"/&gt;
    /// returns dynamic text for CurrentPage:&lt;dyn type="report" property="current-page"/&gt;
    /// returns dynamic text for TotalPages: &lt;dyn type="report" property="total-pages"/&gt;
    /// returns dynamic text for SubreportName: &lt;dyn type="report" property="subreport-name"/&gt;
    /// returns dynamic text for RelatedReportName: &lt;dyn type="report" property="related-report-name"/&gt;
    /// </example>
    public string DynamicText
    {
      get
      {
        switch (_property)
        {
          case ReportTextProperties.Value:
          case ReportTextProperties.Count:
          case ReportTextProperties.Min:
          case ReportTextProperties.Max:
          case ReportTextProperties.Mean:
          case ReportTextProperties.Sum:
          case ReportTextProperties.StdDev:
          case ReportTextProperties.Median:
          case ReportTextProperties.FieldName:
            // The label text comes from the statistic flag, not from the property text, so Min
            // produces "Min: <dyn .../>".
            if (AddStatLabel)
            {
              var typeLabel = _property.ToStatisticFlag().ToText();//Example: Min or Max or Value
              return $"{typeLabel}: <dyn type=\"{ReportTypeText}\" property=\"{_property.ToText()}\" field=\"{_fieldName}\"/>";
            }

            // The field name is written as is, without XML escaping, and a null name produces
            // field="".
            return $"<dyn type=\"{ReportTypeText}\" property=\"{_property.ToText()}\" field=\"{_fieldName}\"/>";

          // Page and report-name properties carry no field attribute.
          default:
            return $"<dyn type=\"{ReportTypeText}\" property=\"{_property.ToText()}\"/>";
        }
      }
    }

    /// <summary>
    /// Returns whether this is a valid ReportDynamicText based on the Property type
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Same rule as IsReportText: a field name is required unless the property is a page or
        // report-name property.
        return !string.IsNullOrWhiteSpace(_fieldName) || _property.IsPageProperty() || _property.IsReportNameProperty();
      }
    }

    /// <summary>
    /// Sets the Property to the given type in the string
    /// </summary>
    /// <param name="value">ReportTextProperties text value - see xxText formats above</param>
    public void SetProperty(string value)
    {
      // Unknown text leaves the current property unchanged rather than throwing.
      var result = FromText(value);
      if (result.HasValue)
        _property = result.Value;
    }

    /// <summary>
    /// Determine whether this dictionary of props is a ReportText object
    /// </summary>
    /// <param name="props">dictionary of props to be tested</param>
    /// <returns>True if possibly valid</returns>
    /// <example>
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-value"}, {"field":MyField"} } - returns true
    /// new Dictionary&lt;string, string&gt; { {"property":"field-count"}, {"field":MyField"} } - returns false
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-min"}} - returns false
    /// </example>
    public static bool IsReportText(Dictionary<string, string> props)
    {
      return IsReportText(GetReportPropertyValues(props));
    }

    /// <summary>
    /// Determine whether this tuple value is a ReportText
    /// </summary>
    /// <param name="propsTuple">tuple values to be tested</param>
    /// <returns>True if possibly valid</returns>
    /// <example>
    /// new Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Value, "Status") - returns true
    /// new Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.CurrentPage, "") - returns true
    /// new Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Min, "") - returns false
    /// new Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Value, "") - returns false
    /// </example>
    public static bool IsReportText(Tuple<ReportTextProperties?, string> propsTuple)
    {
      // Whitespace-only field names count as missing. For example, (Min, " ") is rejected, while
      // (TotalPages, null) is accepted.
      return propsTuple.Item1.HasValue && (!string.IsNullOrWhiteSpace(propsTuple.Item2) || propsTuple.Item1.Value.IsPageProperty() || propsTuple.Item1.Value.IsReportNameProperty());
    }

    /// <summary>
    /// determine whether the type value is equal to ReportTypeText value - "report"
    /// </summary>
    /// <param name="type">type value to be tested</param>
    /// <returns>True if equal to ReportTypeText</returns>
    /// <example>
    /// "report" - returns true
    /// "rpt" - returns false
    /// </example>
    public static bool IsReportTextType(string type)
    {
      // Ordinal, case-sensitive comparison, so "Report" does not match.
      return type == ReportTypeText;
    }

    /// <summary>
    /// Returns the set of ReportText values from the given dictionary of props - parsed dynamic property bag
    /// </summary>
    /// <param name="props">dictionary of props</param>
    /// <returns>tuple of checked ReportText values from the dictionary</returns>
    /// <example>
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-value"}, {"field":MyField"} } - returns Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Value, "MyField")
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-count"}, {"field":MyField"} } - returns Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Count, "MyField")
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-min"}, {"field":MyField"} } - returns Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Min, "MyField")
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-mean"}, {"field":MyField"} } - returns Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.Mean, "MyField")
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"field-name"}, {"field":MyField"} } - returns Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.FieldName, "MyField")
    /// new Dictionary&lt;string, string&gt; { {"type", "report"}, {"property":"current-page"} } - returns Tuple&lt;ReportTextProperties, string&gt;(ReportTextProperties.CurrentPage, null)
    /// </example>
    /// <remarks>Some properties do not use a field name {TotalPagesProperty, CurrentPageProperty, SubreportNameProperty, RelatedReportNameProperty</remarks>
    public static Tuple<ReportTextProperties?, string> GetReportPropertyValues(Dictionary<string, string> props)
    {
      ReportTextProperties? reportText = null;
      string fieldName = null;
      // A null dictionary or a missing type key yields (null, null) rather than throwing.
      if (IsReportTextType(props?.GetSafeValue(TypeText)))
      {
        reportText = FromText(props?.GetSafeValue(PropertyText));
        fieldName = props?.GetSafeValue(ValueFieldPropertyText);//see Statistic.Count, Statistic.Name, and Statistic.Value
      }

      return new Tuple<ReportTextProperties?, string>(reportText, fieldName);
    }

    public static ReportTextProperties? FromText(string value)
    {
      // Linear search over every enum member comparing ToText(); null or unmatched text returns
      // null.
      foreach (ReportTextProperties property in Enum.GetValues(typeof(ReportTextProperties)))
      {
        if (property.ToText() == value)
          return property;
      }

      return null;
    }

    /// <summary>
    /// Create ReportDynamicText object from the given string that may have parsed dynamic text
    /// </summary>
    /// <param name="dynamicText">raw dynamic text from an element's Text property</param>
    /// <returns></returns>
    public static ReportDynamicText Create(string dynamicText)
    {
      // Null or empty text returns null before parsing. Text that parses to no report placeholder
      // also yields null from the overload below.
      if (string.IsNullOrEmpty(dynamicText))
        return null;

      var parsedDynamicProps = DynamicTextUtil.ParseSingle(dynamicText); //<dyn type="report" property="field-value" field="CWA"/>
      return Create(parsedDynamicProps);
    }

    /// <summary>
    /// Create ReportDynamicText object from the given dictionary of dynamic props -> key=name, value=value
    /// </summary>
    /// <param name="props">dynamic props dictionary</param>
    /// <returns></returns>
    public static ReportDynamicText Create(Dictionary<string, string> props)
    {
      var reportText = GetReportPropertyValues(props); //Statistic.Value
      // Applies the same acceptance rule as IsReportText, but returns null instead of throwing.
      if (!reportText.Item1.HasValue ||
          string.IsNullOrWhiteSpace(reportText.Item2) && !reportText.Item1.Value.IsPageProperty() && !reportText.Item1.Value.IsReportNameProperty() )
        return null;

      return new ReportDynamicText(reportText.Item1.Value, reportText.Item2);
    }

    #region Check Report Text for ReportElementProperties

    /// <summary>
    /// Check for report graphic elements in the given list to retrieve ReportElementProperties.  This is used when a report loads 
    /// to load in any report graphics.
    /// </summary>
    /// <param name="report">A report from the project that is either loading or being set.</param>
    /// <param name="cimElements">A list of cim elements from the layout that were previously saved in a project document (or are actively being edited)</param>
    /// <returns></returns>
    internal static List<ReportElementProperties> CheckForReportText(ArcGIS.Desktop.Reports.Report report, IEnumerable<ArcGIS.Core.CIM.CIMElement> cimElements)
    {
      // Reading layout elements and the report's field descriptions must happen on the required
      // worker thread.
      ThrowOnWrongThread();

      // Stays null when the report has no layout or no element yields properties. Callers must
      // handle null as well as an empty list.
      List<ReportElementProperties> reportElementPropertiesList = null;
      var layout = report?.Layout;
      if (layout != null)
      {
        foreach (var elm in cimElements)
        {
          if (elm is CIMGraphicElement ele)
          {
            string dynamicText = string.Empty;
            // Vector graphics keep their placeholder in SourceURL, while text graphics keep it in
            // Text.
            if (ele.Graphic is CIMPictureGraphic) //Vector example: data:image/svg+xml;utf8,<svg...><dyn type="report" property="field-value" field="STATUS"/>...</svg>
            {
              dynamicText = LayoutUtil.GetValue<string>(elm, "Graphic.SourceURL");
              if (string.IsNullOrEmpty(dynamicText))
                continue;

              // Only the first placeholder in a vector graphic is read, while text graphics read
              // all of them.
              var decodedProps = DynamicTextUtil.ParseSingle(dynamicText);//e.g. decodedProps["field"] = "vMAXAGE"
              if (decodedProps != null && decodedProps.Count > 0)
              {
                List<string> elementStatFields = new List<string>();
                if (decodedProps.ContainsKey(ValueFieldPropertyText))//"field"
                {
                  var fieldName = decodedProps.GetSafeValue(ValueFieldPropertyText);
                  elementStatFields.Add(fieldName);
                }

                // When an Arcade expression yields field names, it replaces the single "field"
                // entry rather than adding to it.
                if (decodedProps.ContainsKey(ArcadeFieldPropertyText))//"arcade"
                {
                  var decodedArcade = decodedProps.GetSafeValue(ArcadeFieldPropertyText).DecodeXml();

                  ExpressionParser parser = ExpressionParser.CreateExpressionParser(LabelExpressionEngine.Arcade, ExpressionType.Text);
                  var fieldNames = TextExpressionUtils.QueryFieldNamesInExpression(decodedArcade, ", ", parser.ExpressionEngine);
                  if (!string.IsNullOrEmpty(fieldNames))
                    elementStatFields = fieldNames.Split(',').Select(f => f.Trim()).ToList();
                }

                if (elementStatFields.Count > 0)//Apply to each field
                {
                  foreach (var fieldName in elementStatFields)
                  {
                    // Vector graphics always register as Value, so they never carry a statistic
                    // format.
                    var reportElementProps = GetReportElementProperties(new ReportDynamicText(ReportTextProperties.Value, fieldName), report, elm);
                    // The list is created even when the properties come back null, so a report
                    // with placeholders returns an empty list rather than null.
                    reportElementPropertiesList ??= new List<ReportElementProperties>();

                    if (reportElementProps != null)
                      reportElementPropertiesList.Add(reportElementProps);
                  }
                }
              }
            }
            else //Text graphic example: <dyn type="report" property="field-min" field="Dec_e_all_large"/>
            {
              dynamicText = LayoutUtil.GetValue<string>(elm, @"Graphic.Text");
              if (string.IsNullOrEmpty(dynamicText))
                continue;

              FieldDescription[] fieldDescriptions = null;
              // One text graphic may hold several placeholders, and each is registered separately.
              var parsed = DynamicTextUtil.Parse(dynamicText); //5 Sept 2018 - Added support for multiple report text in one graphic
              foreach (var text in parsed)
              {
                // Create may return null, in which case GetReportElementProperties also returns
                // null and nothing is added.
                var reportText = Create(text);
                // Field descriptions are fetched lazily, at most once per element, and only for
                // statistics and names, since they are used only for number formats.
                if (reportText != null && reportText.Property != ReportTextProperties.Value)
                {
                  if (fieldDescriptions == null)
                    fieldDescriptions = report.GetFieldDescriptions();
                }

                var reportElementProps = GetReportElementProperties(reportText, report, elm, fieldDescriptions);
                reportElementPropertiesList ??= new List<ReportElementProperties>();

                if (reportElementProps != null)
                  reportElementPropertiesList.Add(reportElementProps);
              }
            }
          }
        } //foreach
      }

      return reportElementPropertiesList;
    }

    private static ReportElementProperties GetReportElementProperties(ReportDynamicText reportText, ArcGIS.Desktop.Reports.Report report, CIMElement element, FieldDescription[] fieldDescriptions = null)
    {
      if (reportText == null || reportText.FieldName == null)
        return null;

      var layoutElements = report?.Layout.GetFlattenedElements();
      // Elements are matched by CIM name, so two elements with the same name resolve to the first
      // one.
      var layoutElement = layoutElements?.Where(e => (e as Element).CIMElement.Name == element.Name).FirstOrDefault();
      var layElement = layoutElement as Element;
      if (layElement == null)
        return null;
      // Value text takes no format here. Other properties take the field's own number format,
      // matched by exact case-sensitive name.
      var numberFormat = reportText.Property != ReportTextProperties.Value && fieldDescriptions != null ? fieldDescriptions.FirstOrDefault(fd => fd.Name == reportText.FieldName)?.NumberFormat : null;
      // A count of a date field is an integer, so the date format is replaced with a default
      // integer format.
      if (reportText.Property == ReportTextProperties.Count && numberFormat is CIMDateFormat)
        numberFormat = ReportTextDialogViewModel.CreateDefaultNumericFormat(FieldType.Integer, true);

      var retVal = ReportElementProperties.Create(report, layElement, reportText.FieldName);
      // Properties are rewritten when the element is new to the report or its stored statistic
      // differs from this placeholder.
      if (!retVal.Item1 || retVal.Item2.FieldProperties.Statistic != reportText.Property.ToStatisticFlag())
      {
        //Add field to layout element collection
        var propEntry = retVal.Item2.FieldPropertiesList?.FirstOrDefault(cimFieldProperty => string.Equals(cimFieldProperty.Field, reportText.FieldName, StringComparison.OrdinalIgnoreCase));
        if (propEntry != null)
          retVal.Item2.FieldPropertiesList.Remove(propEntry);

        retVal.Item2.FieldProperties = new CIMReportElementFieldProperties
        {
          Element = element.Name,
          Format = numberFormat,

          Field = reportText.FieldName,
          Statistic = reportText.Property.ToStatisticFlag()
        };

        retVal.Item2.FieldPropertiesList?.Add(retVal.Item2.FieldProperties);
      }

      return retVal.Item2;
    }

    internal static List<CIMReportElementFieldProperties> GetReportExpressionFields(ArcGIS.Desktop.Reports.Report report, CIMElement cimElement)
    {
      ThrowOnWrongThread();
      List<CIMReportElementFieldProperties> cimReportElementFieldProps = null;

      if (!(cimElement is CIMGraphicElement ele))
        return cimReportElementFieldProps;

      string dynamicText = string.Empty;
      if (ele.Graphic is CIMPictureGraphic)//Arcade expression for vector graphic
      {
        dynamicText = LayoutUtil.GetValue<string>(cimElement, "Graphic.SourceURL");
        if (!string.IsNullOrEmpty(dynamicText))
        {
          var decodedProps = DynamicTextUtil.ParseSingle(dynamicText);
          // Only vector graphics with an Arcade expression return fields; all other elements
          // return null.
          if (decodedProps.ContainsKey(ArcadeFieldPropertyText))
          {
            var decodedArcade = decodedProps.GetSafeValue(ArcadeFieldPropertyText).DecodeXml();

            ExpressionParser parser = ExpressionParser.CreateExpressionParser(LabelExpressionEngine.Arcade, ExpressionType.Text);
            var fieldNames = TextExpressionUtils.QueryFieldNamesInExpression(decodedArcade, ", ", parser.ExpressionEngine);
            if (!string.IsNullOrEmpty(fieldNames))
            {
              var elementStatFields = fieldNames.Split(',').Select(f => f.Trim()).ToList();//Examples: "STATUS", "STATUS, Dec_e_all_large"
              foreach (var fieldName in elementStatFields)
              {
                // Expression fields are recorded with no format and no statistic.
                var reportElementProps = new CIMReportElementFieldProperties
                {
                  Element = cimElement.Name,
                  Format = null,

                  Field = fieldName,
                  Statistic = FieldStatisticsFlag.NoStatistics
                };

                cimReportElementFieldProps ??= new List<CIMReportElementFieldProperties>();
                if (reportElementProps != null)
                  cimReportElementFieldProps.Add(reportElementProps);
              }
            }
          }
        }
      }

      return cimReportElementFieldProps;
    }

    #endregion

  }
}
