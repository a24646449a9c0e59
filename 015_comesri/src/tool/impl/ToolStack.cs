/*
 * Keeps a last-in-first-out list of tools. Peek gives the newest one, or the given fallback when
 * the list is empty, and Pop removes the named tool wherever it sits.
 */
namespace com.esri.tool.impl;

internal sealed class ToolStack
{
    private readonly LinkedList<AbstractTool> stack = new();
    
    internal AbstractTool Peek(AbstractTool fallBack) => stack.Count == 0 ? fallBack : stack.First!.Value;

    internal void Push(AbstractTool tool) => stack.AddFirst(tool);

    internal void Pop(AbstractTool tool) => stack.Remove(tool);

}
