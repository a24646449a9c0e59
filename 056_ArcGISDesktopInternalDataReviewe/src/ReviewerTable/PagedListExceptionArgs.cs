/*
 * Event arguments that carry one exception, set in the constructor and read back through Error.
 */
using System;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	internal class PagedListExceptionArgs : EventArgs
	{
		private Exception _exception;

		public PagedListExceptionArgs(Exception ex)
		{
			_exception = ex;
		}

		public Exception Error
		{
			get 
			{
				return _exception;
			}

		}

	}
}
