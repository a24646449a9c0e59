/*
 * Builds the tree that the renderer walks. Sections are placed at a nesting level, either their
 * own Level or, for tabular sections, the grouping depth of their query. Consecutive sections with
 * the same query and type share a SectionList. Details-header sections are held back and attached
 * as the label of the list that follows them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    class SectionTree
    {
        public SectionTree(SectionTree parent)
        {
            Children = new List<object>();
            Parent = parent;
        }

        /// <summary>
        /// Each child is either a nested SectionTree or a SectionList; Renderer.UnwindGroup tells
        /// them apart by type.
        /// </summary>
        public List<object> Children { get; private set; }
        /// <summary>
        /// The root stays at level 0, and each child tree is exactly one level deeper than its
        /// parent.
        /// </summary>
        public int Level { get; private set; }
        public SectionTree Parent { get; private set; }

        public class Builder
        {
            public Builder(ReportTemplate reportTemplate)
            {
                Root = new SectionTree(null);
                currentTree = Root;

                // A query's tree depth is its number of GroupBy fields. Query names must be
                // unique, because Dictionary.Add throws on a duplicate key.
                this.depths = new Dictionary<string, int>(reportTemplate.Queries.Count);
                foreach (ReportDataQuery query in reportTemplate.Queries)
                    this.depths.Add(query.Name, query.GroupBy.Count);
            }

            SectionTree currentTree;
            Dictionary<string, int> depths;
            List<Section> detailsHeader;

            public SectionTree Root { get; private set; }

            /// <summary>
            /// Moves down or up to the level the section needs, then appends it to the last list or
            /// starts a new one. Moving down always creates new child trees, so sections at levels
            /// 0, 1, 0, 1 end up in two separate level-1 trees.
            /// </summary>
            public void Add(Section section)
            {
                int requiredSectionTreeLevel;
                switch (section.Type)
                {
                    case SectionType.Tabular:
                        // A tabular section goes to its query's depth: with two GroupBy fields it
                        // sits at level 2, inside both group levels.
                        requiredSectionTreeLevel = depths[section.Query];
                        break;

                    // Details headers are not placed in the tree here; they wait for the next
                    // section added.
                    case SectionType.DetailsHeader:
                        if (detailsHeader == null)
                            detailsHeader = new List<Section>();
                        detailsHeader.Add(section);
                        return;

                    default:
                        requiredSectionTreeLevel = section.Level;
                        break;
                }


                while (requiredSectionTreeLevel > currentTree.Level)
                {
                    var childTree = new SectionTree(currentTree);
                    childTree.Level = currentTree.Level + 1;

                    currentTree.Children.Add(childTree);
                    currentTree = childTree;
                }

                while (requiredSectionTreeLevel < currentTree.Level)
                    currentTree = currentTree.Parent;

                SectionList lastList = null;
                int n = currentTree.Children.Count;
                if (n != 0)
                {
                    lastList = currentTree.Children[n - 1] as SectionList;
                    // A new list starts whenever a label is pending, or when the last child is a
                    // list with a different query or type. A pending label therefore always gets
                    // its own list.
                    if (detailsHeader != null || (lastList != null && (lastList[0].Query != section.Query || lastList[0].Type != section.Type)))
                        lastList = null;
                }
                if (lastList == null)
                {
                    lastList = new SectionList();
                    currentTree.Children.Add(lastList);
                }
                lastList.Add(section);
                // The label becomes the new list's Header, and the buffer is cleared so the label
                // is attached to only one list.
                if (detailsHeader != null)
                {
                    lastList.Header = detailsHeader.ToArray();
                    detailsHeader = null;
                }
            }
        }
    }


    /// <summary>
    /// Sections that are rendered together from one query and one section type, plus the optional
    /// label written before them and repeated on later pages.
    /// </summary>
    class SectionList : List<Section>
    {
        public Section[] Header { get; set; }
    }
}
