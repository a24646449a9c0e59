using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>
  /// The custom report template definition
  /// </summary>
  public class ReportCustomTemplateDefinition
  {
    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public ReportCustomTemplateDefinition()
    { }

    #endregion

    #region Properties

    /// <summary>
    /// The Report template document.
    /// </summary>
    internal CIMReportDocument TemplateDoc { get; set; } = null;

    /// <summary>
    /// The Report template data source items.
    /// </summary>
    private List<ReportCustomTemplateDataSourceInfo> _reportTemplateDataSourceItems = new List<ReportCustomTemplateDataSourceInfo>();

    /// <summary>
    /// The Report template data source items.
    /// </summary>
    public IEnumerable<ReportCustomTemplateDataSourceInfo> ReportTemplateDataSourceItems
    {
      get
      {
        // Returns the live list, so callers can reach and change the same item objects that
        // CanCreateReport checks.
        return _reportTemplateDataSourceItems;
      }
      internal set
      {
        // Appends rather than replaces, so setting the property twice duplicates items. A null
        // value throws.
        _reportTemplateDataSourceItems.AddRange(value);
      }
    }

    /// <summary>
    /// The SupplementalPage element values
    /// </summary>
    public List<string> SupplementalPageValues { get; set; } = null;

    /// <summary>
    /// The SupplementalPage element names
    /// </summary>
    internal List<string> SupplementalPageElements { get; set; } = null;
    #endregion

    #region Public Methods

    /// <summary>
    /// Validates the report template data source items have MapMember, DataConnection and 
    /// per data source fields that are valid and so a text report can be created. 
    /// <para>Utilize <see cref="ReportCustomTemplateDataSourceInfo"/> functions to set the MapMember/DataConnection and familly of items needed to create a report using this template.</para>
    /// </summary>
    /// <returns></returns>
    public bool CanCreateReport()
    {
      // Every section must be bound and have valid field names; one failure blocks the report. No
      // sections means true.
      foreach (ReportCustomTemplateDataSourceInfo item in ReportTemplateDataSourceItems)
      {
        if (!item.Validate())
          return false;
      }
      return true;
    }
    #endregion

    #region Indexer
    /// <summary>
    /// Gets the ReportDataSourceInfo for the named element
    /// </summary>
    public object this[string elementName]
    {
      get
      {
        // Lookup uses exact, case-sensitive section name equality; the first match wins.
        ReportCustomTemplateDataSourceInfo datasourceInfo = _reportTemplateDataSourceItems.Find(item => item.SourceSectionName == elementName);
        // An unknown section name throws ArgumentNullException, not KeyNotFoundException.
        ArgumentNullException.ThrowIfNull(datasourceInfo, "datasourceInfo");
        return datasourceInfo;
      }
      set
      {
        if (value is null)
          throw new ArgumentNullException("elementName");

        // Only a MapMember or a CIMDataConnection can be bound; anything else throws before any
        // lookup.
        if (value is not MapMember && value is not CIMDataConnection)
          throw new InvalidCastException("The assigned value must be a MapMember or CIMDataConnection.");

        ReportCustomTemplateDataSourceInfo datasourceInfo = _reportTemplateDataSourceItems.Find(item => item.SourceSectionName == elementName);
        ArgumentNullException.ThrowIfNull(datasourceInfo, "datasourceInfo");

        // Dispatches to the matching overload, which clears the other kind of source so only one
        // is ever set.
        if (value is MapMember)
        {
          datasourceInfo.SetReportDataSource(value as MapMember);
        }
        else
        {
          datasourceInfo.SetReportDataSource(value as CIMDataConnection);
        }
      }
    }
    #endregion
  }
}
