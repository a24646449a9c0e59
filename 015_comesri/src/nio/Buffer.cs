/*
 * Tracks the cursor state of a fixed-capacity buffer and keeps mark <= position <= limit <=
 * capacity. Setting Limit pulls position and mark back under the new limit, and setting Position
 * drops a mark that lies beyond it. Rewind restarts at zero and leaves limit unchanged. The
 * storage itself is left to subclasses.
 */
using System;

namespace com.esri.nio
{
    abstract class Buffer
    {
        internal readonly int capacity;	// Capacity is readonly... can't be changed.. carved in stone
        internal int limit;
        /// <summary>
        /// -1 (UNSET_MARK) means no mark, which is why each setter checks for it before comparing
        /// the mark.
        /// </summary>
        internal int mark = -1;
        internal const int UNSET_MARK = -1;
        internal int position = 0;

        internal abstract bool IsReadOnly { get; }
       
        internal Buffer(int capacity)
        {
            if (capacity < 0)
                throw new ArgumentException("capacity < 0");
            // A new buffer starts with limit equal to capacity, so the whole capacity counts as
            // remaining; for example, capacity 16 gives Remaining 16 at position 0.
            this.capacity = this.limit = capacity;
        }

        internal bool HasRemaining
        {
            get { return this.position < this.limit; }
        }


        internal int Limit
        {
            get {
                return limit;
            }
            set
            {
                if (value < 0 || value > this.capacity)
                    throw new ArgumentException("Limit < 0 || Limit > capacity");
                this.limit = value;
                // Cut off position if necessary
                if (this.position > value)
                    this.position = value;
                // Cut off mark if necessary
                if (this.mark != UNSET_MARK && this.mark > value)
                    this.mark = UNSET_MARK;
            }
        }
        internal int Position
        {
            get { return this.position; }
            set
            {
                if (value < 0 || value > this.limit)
                    throw new ArgumentException("Position < 0 || Position > Limit");
                this.position = value;
                // Cut off mark if necessary
                if (this.mark != UNSET_MARK && this.mark > this.position)
                    this.mark = UNSET_MARK;
            }
        }

        internal int Remaining
        {
            get { return this.limit - this.position; }
        }

        internal Buffer Rewind()
        {
            position = 0;
            mark = UNSET_MARK;
            return this;
        }
    }
}
