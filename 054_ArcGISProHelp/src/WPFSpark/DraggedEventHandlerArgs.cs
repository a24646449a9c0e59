/*
 * Carries two integer positions, OldIndex and NewIndex, as event data; the constructor sets both,
 * and neither has a public setter.
 */
using System;

namespace WPFSpark
{
    public class DraggedEventHandlerArgs : EventArgs
    {
        public int OldIndex { get; private set; }
        public int NewIndex { get; private set; }
        public DraggedEventHandlerArgs(int oldIndex, int newIndex)
        {
            this.OldIndex = oldIndex;
            this.NewIndex = newIndex;
        }
    }
}
