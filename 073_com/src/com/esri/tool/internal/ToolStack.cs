/*
 * Keeps a stack of tools in a linked list with the top at index 0. peek returns the top tool, or
 * fallBack when the stack is empty. pop removes the first occurrence of the given tool wherever it
 * sits, so it need not be the top one.
 */
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	internal class ToolStack : global::java.lang.Object
	{
		private global::java.util.List stack;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ToolStack()
			: base()
		{
			stack = new global::java.util.LinkedList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual ITool peek(ITool fallBack)
		{
			return (!stack.isEmpty()) ? ((ITool)stack.get(0)) : fallBack;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void push(ITool tool)
		{
			stack.add(0, tool);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void pop(ITool tool)
		{
			stack.remove(tool);
		}
	}
}
