using System;

namespace com.esri.tool
{
	/**
   * To be thrown when user cancels an operation.
   */
	sealed class OperationCanceled : Exception
	{
	}
}
