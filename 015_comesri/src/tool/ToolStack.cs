/*
 * Holds tools most recent first: Push adds at the front, and Peek returns the front tool, or the
 * fallback when the stack is empty.
 */
using ArcGIS.Desktop.Internal.Editing.PushPull;
using System.Collections.Generic;

namespace com.esri.tool
{
    internal sealed class ToolStack
    {
        private readonly LinkedList<AbstractTool> stack = new LinkedList<AbstractTool>();

        internal AbstractTool Peek(AbstractTool fallBack)
        {
            if (stack.Count == 0)
            {
                return fallBack;
            }
            return stack.First.Value;
        }

        internal void Push(AbstractTool tool)
        {
            stack.AddFirst(tool);
        }

        internal void Pop(AbstractTool tool)
        {
            // Removes only the first match from any position, and does nothing if the tool is
            // absent.
            stack.Remove(tool);
        }
    }
}
