/*
 * A comparison whose ArcGIS.Core.CIM JoinOperator can be read and replaced.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  internal interface IBaseComparison 
  {
    JoinOperator JoinOperator { get; set; }
  }
}
