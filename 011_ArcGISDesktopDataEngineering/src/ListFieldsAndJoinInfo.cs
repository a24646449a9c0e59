/*
 * Pairs a list of fields with one boolean flag.
 */
using System.Collections.Generic;

using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.DataEngineering
{
    internal record struct ListFieldsAndJoinInfo(List<Field> Item1, bool Item2);
}
