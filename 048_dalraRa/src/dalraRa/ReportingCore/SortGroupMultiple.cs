/*
 * Builds a tree of DataGroup nodes from the row nodes of a report XML document, grouping rows by
 * the field elements listed under the report node's group child and ordering leaf rows when a sort
 * child exists. Form collects the row nodes once into sourceNavigators, then the recursive Form
 * splits lists of row indexes one group field per level until no group fields remain. Every node's
 * Data lists all rows beneath it in output order.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using HTMLext.Base.Order;

namespace dalraRa.ReportingCore
{
    public class SortGroupMultiple
    {
        private readonly XPathNavigator main;
        private readonly XPathNavigator report;
        
        private bool needSort;
        private bool needGroup;

        private XPathNavigator sort;
        private XPathNavigator group;

        /// <summary>
        /// Base XPath for row nodes; either "data" or the text of /Report/ReportInfo/DataPath is
        /// appended to it.
        /// </summary>
        private readonly string DefaultPathTo = "/Report/ReportData/ReportData/";

        private string sortField = "";
        private readonly List<string> groupFields = new List<string>();

        private XPathNavigator[] sourceNavigators;

        /// <summary>
        /// Clones both navigators so that moving the sort and group cursors never moves the
        /// caller's navigators.
        /// </summary>
        private SortGroupMultiple(XPathNavigator main, XPathNavigator report)
        {
            this.main = main.Clone();
            this.report = report.Clone();
        }

        /// <summary>
        /// A new instance per call keeps the row array and group field list from leaking between
        /// calls.
        /// </summary>
        public static DataGroup FormSource(XPathNavigator main, XPathNavigator report)
        {
            SortGroupMultiple s = new SortGroupMultiple(main, report);
            return s.Form();
        }

        private DataGroup Form()
        {
            sort = report.Clone();
            // MoveToChild returns false and leaves the clone on the report node when no sort child
            // exists; the flag alone decides later sorting.
            needSort = sort.MoveToChild("sort", "");

            group = report.Clone();
            needGroup = group.MoveToChild("group", "");

            XPathNodeIterator lst = main.Select(DefaultPathTo + "data");
            // Falls back to the DataPath value only when no "data" rows exist under the default
            // path.
            if (lst.Count == 0)
            {
                XPathNavigator dataPath = main.SelectSingleNode("/Report/ReportInfo/DataPath");
                if (dataPath != null)
                {
                    lst = main.Select(DefaultPathTo + dataPath.Value);
                }
            }
            
            // Count does not advance the iterator, so the MoveNext loop below still starts at the
            // first node and fills exactly Count slots.
            sourceNavigators = new XPathNavigator[lst.Count];
            
            int j = 0;
            while (lst.MoveNext())
            {
                sourceNavigators[j++] = lst.Current.Clone();
            }

            if (needGroup)
            {
                XPathNodeIterator groupField = group.SelectChildren("field", "");
                while (groupField.MoveNext())
                {
                    string name = groupField.Current.GetAttribute("name", "");
                    groupFields.Add(name);
                }
            }

            int[] naturalOrder = Integer.GetNatural(sourceNavigators.Length);

            return Form(0, naturalOrder);
        }

        /// <summary>
        /// grId is the current grouping level and rowsId holds indexes into sourceNavigators. With
        /// two group fields, levels 0 and 1 build branch nodes and level 2 builds leaves holding
        /// the actual rows.
        /// </summary>
        private DataGroup Form(int grId, int[] rowsId)
        {
            DataGroup gr = new DataGroup {Data = new List<XPathNavigator>(), GroupName = ""};

            // Leaf level: Sons stays null here, which callers can use to tell leaves from
            // branches.
            if (grId == groupFields.Count)
            {
                int[] curOrder = Integer.GetNatural(rowsId.Length);

                if (needSort)
                {
                    string[] c = GetColumnByName(rowsId, sortField);
                    // curOrder holds positions within rowsId, not source indexes; they are mapped
                    // back through rowsId when rows are added.
                    curOrder = SortIntegers.Sort(curOrder, c, "", "");
                }

                foreach (int i in curOrder)
                {
                    gr.Data.Add(sourceNavigators[rowsId[i]]);
                }

                return gr;
            }
            
            string groupField = groupFields[grId];            
            gr = new DataGroup
                     {
                         Sons = new List<DataGroup>(), GroupName = groupField, Data = new List<XPathNavigator>()
                     };

            string[] c1 = GetColumnByName(rowsId, groupField);
            string[] sortCol = GetColumnByName(rowsId, sortField);
            // Each array yielded holds positions within rowsId for one group of equal values; the
            // loop maps them to source row indexes before recursing.
            foreach (int[] groupPerm in SortIntegers.SortByGroups(c1, "", "", sortCol, "", ""))
            {
                int[] curRowIds = new int[groupPerm.Length];
                for (int i = 0; i < groupPerm.Length; i++)
                {
                    curRowIds[i] = rowsId[groupPerm[i]];
                }

                DataGroup curDataGroup = Form(grId + 1, curRowIds);

                // Appending the child's rows makes the parent's Data a flat list of its whole
                // subtree, in group order.
                gr.Data.AddRange(curDataGroup.Data);
                gr.Sons.Add(curDataGroup);
            }

            return gr;
        }

        /// <summary>
        /// Evaluates field as an XPath relative to each listed row; a missing node gives "", and an
        /// empty field name gives "" for every row without querying.
        /// </summary>
        private string[] GetColumnByName(IList<int> rowsId, string field)
        {
            int l = rowsId.Count;
            string[] result = new string[l];
            
            for (int i = 0; i < l; i++)
            {
                if (field.Length == 0)
                {
                    result[i] = "";
                }
                else
                {
                    XPathNavigator d = sourceNavigators[rowsId[i]].SelectSingleNode(field);
                    result[i] = d != null ? d.Value : "";
                }
            }

            return result;
        }
    }

    /// <summary>
    /// GroupName is the grouping field of a branch and "" at a leaf; Sons is null at a leaf.
    /// </summary>
    public class DataGroup
    {
        public string GroupName { get; set; }

        public List<XPathNavigator> Data { get; set; }

        public List<DataGroup> Sons { get; set; }
    }
}
