using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// Properties that affect display and use of the query builder
	/// </summary>
	public class  QueryBuilderControlProperties
	{
		/// <summary>
		/// False for advanced users where queries being entered in the SQL editor can cover a superset of the standard-mode variants.
		/// True (default) for normal query definition tasks
		/// </summary>
		private bool _isNormalMode = true;
		/// <summary>
		/// True will immediately update the colored hints display on the expression editor and verify the query for syntax
		/// </summary>
		private bool _autoValidate = false;

		private MapMember _mapMember = null;

		private string _expression = string.Empty;

		#region constructor

		/// <summary>
		/// Initialize from current settings
		/// </summary>
		public QueryBuilderControlProperties()
		{
			// The initial mode follows the application's default query builder mode, replacing the
			// field initializer's true.
			_isNormalMode = QueryBuilderUtils.DefaultQueryBuilderMode() == QueryBuilderMode.Normal;
		}

		#endregion constructor

		#region Public properties

		/// <summary>
		/// Source where we can find the field definitions used in the query builder
		/// </summary>
		public MapMember MapMember
		{
			get { return _mapMember; }
			set { _mapMember = value; }
		}

		/// <summary>
		/// The current query expression.  After showing the control it might not be valid or an empty string.
		/// </summary>
		public string Expression
		{
			get { return _expression; }
			set { _expression = value; }
		}

		/// <summary>
		/// Gets/Sets whether the expression is validated automatically. <br/>
		/// When false the expression has to be validated manually.
		/// </summary>
		public bool AutoValidate
		{
			get { return _autoValidate; }
			set { _autoValidate = value; }
		}

		/// <summary>
		/// Gets/Sets whether the Control uses the normal clause mode (true) or the SQL mode (false).
		/// </summary>
		public bool EditClauseMode
		{
			// True selects the Normal mode and false selects the SQL mode.
			get { return _isNormalMode; }
			set { _isNormalMode = value; }
		}

		#endregion public properties

		#region Private and internal methods

		/// <summary>
		/// Make a query builder expression from our virtual values
		/// </summary>
		/// <returns></returns>
		internal QueryBuilderExpression ConstructBuilderExpression()
		{
			// Without a map member there is nothing to take fields from, so no expression is
			// built. The caller then disables the control.
			if (_mapMember is null)
				return null;

			// LimitUniqueValuesByDefQuery is always false. Manual validation is the inverse of
			// AutoValidate.
			QueryBuilderExpression props = new()
			{
				LimitUniqueValuesByDefQuery = false,
				Mode = _isNormalMode ? QueryBuilderMode.Normal : QueryBuilderMode.SQL,
				IsManualValidation = !_autoValidate
			};

			return props;
		}

		#endregion

	}
}
