/*
 * Splits a section over pages: each Next call yields the piece that fits the given space, and
 * First takes everything at once.
 */
using dalraRa.ReportingCoreBase;

namespace dalraRa.ReportingCore
{
    abstract class PageEnumerator
    {
        public Section Current { get; protected set; }
        public bool MorePages { get; protected set; }
        public abstract void Next(int freeSpaceOnPage);

        public Section First()
        {
            Next(int.MaxValue);
            return Current;
        }
    }
}
