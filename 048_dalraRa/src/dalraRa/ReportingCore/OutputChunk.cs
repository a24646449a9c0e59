/*
 * Carries one unit of work for a rendering pass: a section, the records it shows, and the
 * data-tree node those records came from. It can also carry a row alternation index and a group
 * label shown ahead of the section.
 */
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    struct OutputChunk
    {
        public OutputChunk(Section section, DataRecord[] data, DataTree dataTree)
            : this()
        {
            this.Section = section;
            this.Data = data;
            this.DataTree = dataTree;
        }
        /// <summary>
        /// AlternationIndex stays 0 with the three-argument constructor. Only tabular rows set it,
        /// alternating between 0 and 1.
        /// </summary>
        public OutputChunk(Section section, DataRecord[] data, DataTree dataTree, int alternationIndex)
            : this(section, data, dataTree)
        {
            this.AlternationIndex = alternationIndex;
        }

        public int AlternationIndex { get; private set; }
        public Section Section { get; private set; }
        public DataRecord[] Data { get; private set; }
        public DataTree DataTree { get; private set; }
        /// <summary>
        /// Header is the only settable member. Because OutputChunk is a struct, setting it on a
        /// copy leaves the original chunk unchanged.
        /// </summary>
        public Section[] Header { get; set; }
    }
}
