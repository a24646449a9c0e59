/*
 * Section change kinds as bit flags; PageHeight | DataSource, for example, gives 9.
 */
using System;

namespace ServiceContracts
{
  [Flags]
  internal enum ReportSectionUpdateHint : int
  {
    None = 0,
    PageHeight = 1,
    SectionHeight = 2,
    Collection = 4,
    DataSource = 8,
    DataSourceFields = 16,
    DefQuery = 32,
    Columns = 64,
  }
}
