/*
 * Declares a callback interface with one no-argument notification, gridChanged.
 */
using System.Runtime.CompilerServices;

namespace com.esri.tool.@internal
{
	public interface IGridListener
	{
		void gridChanged();
	}
}
