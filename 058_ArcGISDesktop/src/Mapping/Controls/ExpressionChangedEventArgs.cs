using System;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// Used when an expression is changed on <see cref="QueryBuilderControl"/>.<br/>
	/// </summary>
	public class ExpressionChangedEventArgs : EventArgs
	{
		#region private var
		/// <summary>
		/// This holds the expression as it was when the event was raised. Later edits do not change
		/// it. Only code in this assembly can create these args.
		/// </summary>
		private string _expression;
		#endregion private var

		#region Ctor
		/// <summary>
		/// Creates the event args for the changed expression.
		/// </summary>
		/// <param name="expression"></param>
		internal ExpressionChangedEventArgs(string expression)
		{
			_expression = expression;
		}
		#endregion Ctor

		#region Properties

		/// <summary>
		/// When the <see cref="QueryBuilderControl"/> has an expression changed then this property 
		/// will be used to update the DependencyProperty. This will trigger the user's 
		/// callback on any subscriber. If the user is using MVVM and have subscribed to the 
		/// <see cref="QueryBuilderControl.Expression">Expression</see> property then 
		/// that will get updated along with the <see cref="QueryBuilderControl.ExpressionChanged">ExpressionChanged</see> event, 
		/// whichever comes first.
		/// </summary>
		public string Expression
		{
			get
			{
				return _expression;
			}
		}
		#endregion properties
	}
}
