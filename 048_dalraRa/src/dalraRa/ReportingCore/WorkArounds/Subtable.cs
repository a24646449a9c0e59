/*
 * Rewrites a report node for Excel output so that non-empty subtable elements, each the only child
 * of a cell in the first Details section, become tables of their own. Each such subtable is
 * replaced in its cell by an empty subtable placeholder with a fresh GUID name, then renamed to
 * table, marked dynamicRows, given the same name and inserted into the section. NeedToConvert and
 * SectionToConvert both test for the first section whose type is Details.
 */
using System;
using System.Collections.Generic;
using HTMLext.Converters.Excel;

namespace dalraRa.ReportingCore.WorkArounds
{
    class Subtable
    {
        public static bool NeedToConvert(ExcelNode report)
        {
            List<ExcelNode> sections = report.SelectChildren("section");
            foreach (ExcelNode section in sections)
            {
                if (section["type"] == "Details")
                {
                    return true;
                }
            }
            return false;
        }

        public static ExcelNode SectionToConvert(ExcelNode report)
        {
            List<ExcelNode> sections = report.SelectChildren("section");
            foreach (ExcelNode section in sections)
            {
                if (section["type"] == "Details")
                {
                    return section;
                }
            }
            return null;
        }

        /// <summary>
        /// Call only when NeedToConvert returned true, because the Details section is used without
        /// a null check.
        /// </summary>
        public static ExcelNode Convert(ExcelNode report)
        {
            ExcelNode detailSection = SectionToConvert(report);
            List<ExcelNode> rows = detailSection.SelectNodesBySimpleName("tr");
            int n = 0;
            foreach (ExcelNode row in rows)
            {
                List<ExcelNode> cells = row.SelectNodesBySimpleName("td");
                // k keeps the insert count before this row, so a change in n shows that the row
                // gave up at least one subtable.
                int k = n;
                foreach (ExcelNode cell in cells)
                {
                    if (cell.NodesCount == 1)
                    {
                        ExcelNode subtable = cell.SelectChild("subtable");
                        if (subtable != null)
                        {
                            if (subtable.NodesCount != 0)
                            {
                                // The shared GUID name links the placeholder left in the cell to
                                // the extracted table.
                                string name = Guid.NewGuid().ToString();
                                cell.Nodes.Clear();
                                cell.AddChild(new ExcelNode("subtable", new string[]{"name", name}));
                                subtable["dynamicRows"] = "1";
                                subtable["name"] = name;
                                subtable.Name = "table";
                                // n is the position passed to InsertChild and grows by one per
                                // extracted table, so the tables keep the order in which they were
                                // found.
                                detailSection.InsertChild(n++, subtable);
                            }
                        }
                    }
                }
                if (k != n)
                {
                    // A row that lost a subtable keeps its height only as a minimum.
                    row["min-height"] = row["height"];
                    row["height"] = "";
                }
            }

            // The section becomes a GroupHeader only if at least one subtable was extracted.
            if (n > 0)
            {
                detailSection["type"] = "GroupHeader";
            }
            return ExcelNode.AddUtf8(report);
        }
    }
}
