using System.Threading.Tasks;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;
using System.Text;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping.Controls
{
	#region public class QueryBuilderControl : UserControl

	/// <summary>
	/// Interaction logic for QueryBuilderControl.xaml
	/// </summary>
	public partial class QueryBuilderControl : UserControl
	{
		/// <summary>
		/// Optional callback delegate to reveal when the expression is changed.
		/// </summary>
		public event ExpressionChangedEventHandler ExpressionChanged = (a, b) => { };

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public QueryBuilderControl()
		{
			InitializeComponent();
			// In the designer this flag is never cleared, so changes to ConfigureControl never
			// build content there.
			_ignoreCallbacks = IsDesignMode;
			if (!IsDesignMode)
			{
				DesignTimeBorder.Visibility = Visibility.Collapsed;
				// Content is built without waiting. Until InitializeAsync completes,
				// ControlContent is null, so ClearExpression and ValidateExpressionAsync return
				// early, and changes to ConfigureControl are deferred.
				Internal.Models.Utilities.Util.NonAwaitCall(
					() => CreateRealContent());
			}
			LayoutRoot.DataContext = this;
		}
		#endregion Constructors
		#region Internal properties

		/// <summary>
		/// <see cref="FrameworkElement"/>.<see cref="FrameworkElement.DataContext"/> is not used to hold the QueryBuilderContext, <br/>
		/// rather this property is used to hold the <see cref="QueryBuilderControlInternal"/>
		/// </summary>
		internal FrameworkElement ControlContent
		{
			get { return (FrameworkElement)GetValue(ControlContentProperty); }
			set {SetValue(ControlContentProperty, value); }
		}
		internal static readonly DependencyProperty ControlContentProperty = DependencyProperty.Register(nameof(ControlContent), typeof(FrameworkElement), typeof(QueryBuilderControl));

		/// <summary>
		/// When true the control is initialized and fully loaded. When false the 
		/// control is not visible.
		/// </summary>
		internal bool IsInitialized
		{
			get { return (bool)GetValue(IsInitializedProperty); }
			set { SetValue(IsInitializedProperty, value); }
		}
		internal static readonly DependencyProperty IsInitializedProperty = DependencyProperty.Register(nameof(IsInitialized), typeof(bool), typeof(QueryBuilderControl));

		#endregion Internal properties

		#region public properties

		/// <summary>
		/// Used to set properties that affect display and use of the query builder
		/// </summary>
		public QueryBuilderControlProperties ConfigureControl
		{
			get { return (QueryBuilderControlProperties)GetValue(ConfigureControlProperty); }
			set { SetValue(ConfigureControlProperty, value); }
		}
		/// <summary>
		/// Query builder control flags
		/// </summary>
		public static readonly DependencyProperty ConfigureControlProperty = DependencyProperty.Register(nameof(ConfigureControl), typeof(QueryBuilderControlProperties), typeof(QueryBuilderControl), new FrameworkPropertyMetadata()
		{
			DefaultValue = new QueryBuilderControlProperties(),
			BindsTwoWayByDefault = false,
			PropertyChangedCallback = OnConfigureControlPropertyChanged
		});
		private static void OnConfigureControlPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			if (source is not QueryBuilderControl control)
				return;

			// Changes that arrive while the control is initializing or reconfiguring are deferred
			// and applied once it finishes.
			if (control._ignoreCallbacks)
			{
				control._configurePending = true;
				return;
			}

			Internal.Models.Utilities.Util.NonAwaitCall(
				async () =>
				{
					try
					{
						// The flag is set before the await so that expression events raised during
						// InitializeAsync are ignored. IsInitialized reports the control as not
						// ready until this finishes.
						control._ignoreCallbacks = true;
						control.IsInitialized = false;

						// remove any event handlers
						if (control._props is not null)
							control._props.PropertyChanged -= control.QBEPropertiesChanged;

						control.UpdateQueryBuilderProps();

						// Attach new event handlers
						var view = control.ControlContent as QueryBuilderControlInternal;
						view.QueryBuilderExpression = control._props;
						if (control._props != null)
							await view.QueryBuilderExpression.InitializeAsync(
								[control.ConfigureControl.MapMember],
								control.ConfigureControl.Expression,
								Progressor.None);

						control.Expression = control.ConfigureControl?.Expression;
						control.IsValid = control._props?.IsValid ?? false;
						// An empty expression gets an empty message rather than the valid tip from
						// BuildMessage.
						control.Message = string.IsNullOrEmpty(control.Expression) ? "" : control.BuildMessage(control._props?.Errors);

						// The handler is attached only after the initial values are copied, so
						// those values do not loop back through QBEPropertiesChanged.
						if (control._props is not null)
							control._props.PropertyChanged += control.QBEPropertiesChanged;

						control.IsInitialized = true;

					}
					finally
					{
						// The flag is cleared even if initialization throws. IsInitialized then
						// stays false.
						control._ignoreCallbacks = false;
						if (control._configurePending)
						{
							control._configurePending = false;
							OnConfigureControlPropertyChanged(control, default);
						}
					}
				});
		}

		/// <summary>
		/// Gets if the current expression is considered valid by the control.
		/// </summary>
		public bool IsValid
		{
			get { return (bool)GetValue(IsValidProperty); }
			internal set { SetValue(IsValidPropertyKey, value); }
		}
		private static readonly DependencyPropertyKey IsValidPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(IsValid), typeof(bool), typeof(QueryBuilderControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = false,
			BindsTwoWayByDefault = false
		});
		/// <summary>
		/// Read-only. 
		/// </summary>
		public static readonly DependencyProperty IsValidProperty
			= IsValidPropertyKey.DependencyProperty;

		/// <summary>
		/// When <see cref="QueryBuilderControlProperties.AutoValidate"/> is set 
		/// to false the Expression might not be considered valid yet. Call <see cref="ValidateExpressionAsync"/> to 
		/// check to see if it is currently valid.
		/// </summary>
		public string Expression
		{
			get { return (string)GetValue(ExpressionProperty); }
			internal set { SetValue(ExpressionPropertyKey, value); }
		}
		private static readonly DependencyPropertyKey ExpressionPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(Expression), typeof(string), typeof(QueryBuilderControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = string.Empty,
			BindsTwoWayByDefault = false,
			PropertyChangedCallback = OnExpressionPropertyChanged
		});
		/// <summary>
		/// Read-only. 
		/// </summary>
		public static readonly DependencyProperty ExpressionProperty
			= ExpressionPropertyKey.DependencyProperty;

		private static void OnExpressionPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			if (source is not QueryBuilderControl control)
				return;

			// A change between null and a value always raises ExpressionChanged.
			if ((e.OldValue is null && e.NewValue is not null) ||
				(e.OldValue is not null && e.NewValue is null))
			{
				control.OnExpressionChanged();
				return;
			}

			if ((e.OldValue is not null && e.NewValue is not null))
			{
				var oldValue = e.OldValue.ToString();
				var newValue = e.NewValue.ToString();
				// The comparison is case-sensitive. A change from "NAME = 'a'" to "name = 'A'" raises
				// an ExpressionChanged event.
				if (string.Compare(e.OldValue.ToString(), e.NewValue.ToString(), StringComparison.Ordinal) != 0)
				{
					control.OnExpressionChanged();
					return;
				}
			}
		}

		/// <summary>
		/// Read-only. If the expression is not valid this would give details of why.
		/// </summary>
		public string Message
		{
			get { return (string)GetValue(MessageProperty); }
			internal set { SetValue(MessagePropertyKey, value); }
		}
		private static readonly DependencyPropertyKey MessagePropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(Message), typeof(string), typeof(QueryBuilderControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = string.Empty,
			BindsTwoWayByDefault = false
		});
		/// <summary>
		/// Read-only. 
		/// </summary>
		public static readonly DependencyProperty MessageProperty
			= MessagePropertyKey.DependencyProperty;


		/// <summary>
		/// Readonly, called to determine the editing state of the control.
		/// </summary>
		public bool IsEditing
		{
			get { return (bool)GetValue(IsEditingProperty); }
			internal set { SetValue(IsEditingPropertyKey, value); }
		}
		private static readonly DependencyPropertyKey IsEditingPropertyKey = DependencyProperty.RegisterReadOnly(
			nameof(IsEditing), typeof(bool), typeof(QueryBuilderControl),
		new FrameworkPropertyMetadata()
		{
			DefaultValue = false,
			BindsTwoWayByDefault = false
		});
		/// <summary>
		/// Read-only. 
		/// </summary>
		public static readonly DependencyProperty IsEditingProperty
			= IsEditingPropertyKey.DependencyProperty;

		#endregion public properties

		#region Public Methods

		/// <summary>
		/// Clears the clause currently being edited in the Query Builder control if one exists
		/// </summary>
		public void ClearExpression()
		{
			if (this.ControlContent is not QueryBuilderControlInternal control)
				return;

			control.QueryBuilderViewModel?.ExpressionViewModel?.ClearExpression();
		}

		/// <summary>
		/// Called to verify the contents of the expression.
		/// </summary>
		/// <param name="verifySyntaxOnly">When True will check for syntax only.</param>
		public async Task<bool> ValidateExpressionAsync(bool verifySyntaxOnly)
		{
			if (this.ControlContent is not QueryBuilderControlInternal control)
				return false;

			// When the expression cannot be verified, this returns false and leaves IsValid and
			// Message as they were.
			if (!control.QueryBuilderViewModel.ExpressionViewModel.CanVerifyExpression())
				return false;

			ServiceContracts.VerifyAction verifyAction =
				ServiceContracts.VerifyAction.eVerifyActionAll;
			// By default the expression is fully verified. Passing true limits the check to
			// syntax.
			if (verifySyntaxOnly)
				verifyAction = ServiceContracts.VerifyAction.eVerifyActionSyntax;

			bool isValid = false;
			try
			{
				 // Any exception from validation leaves isValid false.
				 isValid = await control.QueryBuilderViewModel.ExpressionViewModel
					.ValidateExpressionAsync(verifyAction, true, Expression, Progressor.None);
			}
			catch { }

			this.IsValid = isValid;
			this.Message = string.IsNullOrEmpty(Expression) ? "" : BuildMessage(control.QueryBuilderExpression.Errors);

			return isValid;
		}

		#endregion Public Methods

		#region Protected members

		/// <summary>
		/// Called to raise changes to the expression.
		/// </summary>
		protected internal virtual void OnExpressionChanged()
		{
			// The args capture Expression at the moment the event is raised.
			ExpressionChanged(this,
				new ExpressionChangedEventArgs(Expression)
				);
		}
		#endregion Protected members

		#region Private Members

		private bool _ignoreCallbacks;

		private bool _configurePending;

		private QueryBuilderExpression _props = null;

		/// <summary>
		/// Returns TRUE if control is in XAML designer
		/// </summary>
		private bool IsDesignMode
		{
			get
			{
				return DesignerProperties.GetIsInDesignMode(this);
			}
		}

		/// <summary>
		/// Create the real controler view
		/// </summary>
		private async Task CreateRealContent()
		{
			try
			{
				_ignoreCallbacks = true;
				IsInitialized = false;

				var builder = new QueryBuilderControlInternal();
				UpdateQueryBuilderProps();
				builder.QueryBuilderExpression = _props;

				// _props is null whenever there is no map member. The view then gets a null
				// expression and nothing is subscribed.
				if (_props is not null)
				{
					await builder.QueryBuilderExpression.InitializeAsync(
								[ConfigureControl.MapMember],
								ConfigureControl.Expression,
								Progressor.None);

					_props.PropertyChanged += QBEPropertiesChanged;
				}

				// ControlContent is assigned only after InitializeAsync, so the public methods see
				// no view before then.
				ControlContent = builder;
				Expression = _props?.Text;
				IsValid = _props?.IsValid ?? false;
				// The same rule as on reconfigure applies: an empty expression gives an empty
				// message.
				Message = string.IsNullOrEmpty(Expression) ? "" : BuildMessage(_props?.Errors);
				IsInitialized = true;
			}
			finally
			{
				_ignoreCallbacks = false;
				if (_configurePending)
				{
					_configurePending = false;
					OnConfigureControlPropertyChanged(this, default);
				}
			}
		}

		/// <summary>
		/// Update the properties if the control is valid
		/// </summary>
		private void UpdateQueryBuilderProps()
		{
			_props = null;
			// The fallback properties have no map member, so they also yield null. _props is null
			// whenever ConfigureControl or its MapMember is null.
			_props = ConfigureControl?.ConstructBuilderExpression() ?? new QueryBuilderControlProperties().ConstructBuilderExpression();

			// Without a map member the whole layout is disabled.
			if (ConfigureControl?.MapMember is null)
			{
				LayoutRoot.IsEnabled = false;
			}
			else
			{
				LayoutRoot.IsEnabled = true;
			}
		}
		
		private void QBEPropertiesChanged(object sender, PropertyChangedEventArgs args)
		{
			if (sender is not QueryBuilderExpression qbe)
				return;

			if (args is null || string.IsNullOrEmpty(args.PropertyName))
				return;

			// Events raised during initialization or reconfiguration are ignored.
			if (_ignoreCallbacks)
				return;

			_ignoreCallbacks = true;
			try
			{
				// BeginInvoke always queues, even on the GUI thread. The queued update therefore
				// runs after the flag below is cleared, and setting Expression there still raises
				// ExpressionChanged.
				Application.Current.Dispatcher.BeginInvoke((() =>
				{
					// Only Text, State and IsEditingClause are mapped. Other property changes are
					// ignored.
					if (args.PropertyName == nameof(QueryBuilderExpression.Text))
					{
						Expression = qbe.Text;
					}
					else if (args.PropertyName == nameof(QueryBuilderExpression.State))
					{
						IsValid = qbe.IsValid;
						Message = string.IsNullOrEmpty(Expression) ? "" : BuildMessage(qbe.Errors);
					}
					else if (args.PropertyName == nameof(QueryBuilderExpression.IsEditingClause))
					{
						IsEditing = qbe.IsEditingClause;
					}
				})
				);
			}
			finally
			{
				_ignoreCallbacks = false;
			}
		}

		/// <summary>
		/// Build up the messages
		/// </summary>
		/// <param name="errors"></param>
		/// <returns></returns>
		private string BuildMessage(ObservableCollection<QueryBuilderMessage> errors)
		{
			var sb = new StringBuilder(256);
			foreach (var m in errors.Safe())
			{
				// Messages are joined one per line. For errors "A" and "B" the result is "A\r\nB".
				if (sb.Length == 0)
					sb.Append(m.Text);
				else
					sb.AppendFormat("\r\n{0}", m.Text);
			}
			string result = sb.ToString();

			// No messages means the expression is valid, so the valid-state tip is shown.
			if (string.IsNullOrEmpty(result))
			{
				result = QueryBuilderRes.StateLabelValidTip;
			}
			return result;
		}
	}
		#endregion Private Members
	#endregion public class QueryBuilderControl : UserControl
}
