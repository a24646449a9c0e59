using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.DefinitionQueryBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// Configuration handed to DefinitionQueryBuilderControl. IsValid requires only MapMember; both
	/// query members may be left null.
	/// </summary>
	public class DefinitionQueryBuilderControlProperties
	{
		/// <summary>
		/// The map member [Required]
		/// </summary>
		public MapMember MapMember { get; set; }

		/// <summary>
		/// The active definition query set in control
		/// </summary>
		public DefinitionQuery ActiveDefinitionQuery { get; set; }

		/// <summary>
		/// List of definition queries set in control
		/// </summary>
		public List<DefinitionQuery> DefinitionQueries { get; set; }

		/// <summary>
		/// The active definition filter set in control
		/// </summary>
		internal CIMDefinitionFilter ActiveDefinitionFilter => ActiveDefinitionQuery?.ToCIMDefinitionFilter();

		/// <summary>
		/// List of definition filters set in control
		/// </summary>
		internal List<CIMDefinitionFilter> DefinitionFilters
		{
			get
			{
				// A new list is built and every query converted on each read.
				var filters = new List<CIMDefinitionFilter>();

				foreach (var query in DefinitionQueries.Safe())
				{
					filters.Add(query.ToCIMDefinitionFilter());
				}

				return filters;
			}
		}

		internal bool IsValid()
		{
			if (MapMember == null)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Interaction logic for <see cref="DefinitionQueryBuilderControl"/> xaml
	/// </summary>
	public partial class DefinitionQueryBuilderControl : UserControl
	{
		#region Fields
		internal static readonly DependencyProperty MultipleDefinitionQueryBuilderProperty = DependencyProperty.Register(nameof(MultipleDefinitionQueryBuilder),
			typeof(MultipleDefinitionQueryViewModel), typeof(DefinitionQueryBuilderControl));

		internal static readonly DependencyProperty IsInitializedProperty = DependencyProperty.Register("IsInitialized", typeof(bool), typeof(DefinitionQueryBuilderControl));

		/// <summary>
		/// Configure the definition query builder control
		/// </summary>
		public static readonly DependencyProperty ConfigureControlProperty = DependencyProperty.Register(nameof(ConfigureControl),
			typeof(DefinitionQueryBuilderControlProperties), typeof(DefinitionQueryBuilderControl),
			new FrameworkPropertyMetadata()
			{
				DefaultValue = new DefinitionQueryBuilderControlProperties(),
				BindsTwoWayByDefault = false,
				PropertyChangedCallback = new PropertyChangedCallback(OnConfigureControlPropertyChanged)
			});

		/// <summary>
		/// The key is private, so only this control can set IsModified; callers read it through
		/// IsModifiedProperty.
		/// </summary>
		private static readonly DependencyPropertyKey IsModifiedPropertyKey
			= DependencyProperty.RegisterReadOnly(nameof(IsModified), typeof(bool), typeof(DefinitionQueryBuilderControl),
				  new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Flag indicating if the definition query has been modified since initialization
		/// </summary>
		public static readonly DependencyProperty IsModifiedProperty = IsModifiedPropertyKey.DependencyProperty;

		/// <summary>
		/// True in design mode and while CreateRealContent runs; ConfigureControl changes arriving
		/// then are deferred and applied once it finishes.
		/// </summary>
		private bool _ignoreCallbacks;

		private bool _configurePending;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DefinitionQueryBuilderControl"/> class.
		/// </summary>
		public DefinitionQueryBuilderControl()
		{
			InitializeComponent();

			_ignoreCallbacks = IsDesignMode;

			if (!IsDesignMode)
			{
				DesignTimeBorder.Visibility = Visibility.Collapsed;
				// The constructor does not wait; IsInitialized turns true only once the view model
				// has finished initializing.
				Util.NonAwaitCall(CreateRealContent);
			}

			LayoutRoot.DataContext = this;
		}
		#endregion

		#region Properties

		/// <summary>
		/// The view model that backs the definition query builder ui
		/// </summary>
		internal MultipleDefinitionQueryViewModel MultipleDefinitionQueryBuilder
		{
			get => (MultipleDefinitionQueryViewModel)GetValue(MultipleDefinitionQueryBuilderProperty);
			set => SetValue(MultipleDefinitionQueryBuilderProperty, value);
		}

		internal bool IsInitialized
		{
			get => (bool)GetValue(IsInitializedProperty);
			set => SetValue(IsInitializedProperty, value);
		}

		/// <summary>
		/// Configure the definition query builder control
		/// </summary>
		/// <value>
		/// The configure control.
		/// </value>
		public DefinitionQueryBuilderControlProperties ConfigureControl
		{
			get => (DefinitionQueryBuilderControlProperties)GetValue(ConfigureControlProperty);
			set => SetValue(ConfigureControlProperty, value);
		}

		static private void OnConfigureControlPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			var control = source as DefinitionQueryBuilderControl;
			if (control == null)
			{
				return;
			}

			// Only assigning a new ConfigureControl object reaches here. Changing members of the
			// current object triggers no rebuild.
			if (control._ignoreCallbacks)
			{
				control._configurePending = true;
				return;
			}

			Util.NonAwaitCall(control.CreateRealContent(), nameof(OnConfigureControlPropertyChanged));
		}

		/// <summary>
		/// Determines if this control has been modified.
		/// </summary>
		[ReadOnly(true)]
		public bool IsModified => (bool)GetValue(IsModifiedProperty);

		/// <summary>
		/// Remove all the existing definition queries from the layer
		/// </summary>
		public void RemoveAllDefinitionQueries()
		{
			var viewModel = MultipleDefinitionQueryBuilder;
			if (viewModel == null)
			{
				return;
			}
			viewModel.RemoveAllQueries();
			// Marking the view model modified reaches IsModified through
			// MultipleDefinitionQueryBuilder_PropertyChanged.
			viewModel.IsModified = true;
		}

		/// <summary>
		/// Gets the active definition query on the layer
		/// </summary>
		public DefinitionQuery ActiveDefinitionQuery
		{
			get
			{
				var filter = MultipleDefinitionQueryBuilder?.GetActiveDefinitionFilter();
				if (filter == null)
				{
					return null;
				}
				return DefinitionQuery.FromCIMDefinitionFilter(filter);
			}
		}

		/// <summary>
		/// The definition queries set on the layer
		/// </summary>
		public IReadOnlyList<DefinitionQuery> DefinitionQueries
		{
			get
			{
				var filters = MultipleDefinitionQueryBuilder?.GetDefinitionFilters();
				if (filters == null)
				{
					// Before a view model exists this returns an empty list rather than null.
					return new List<DefinitionQuery>();
				}

				var queries = new List<DefinitionQuery>();

				foreach (var filter in filters)
				{
					queries.Add(DefinitionQuery.FromCIMDefinitionFilter(filter));
				}

				return queries;
			}
		}

		private bool IsDesignMode => DesignerProperties.GetIsInDesignMode(this);
		#endregion

		#region Methods
		/// <summary>
		/// Creates the real content of this control.
		/// </summary>
		private async Task CreateRealContent()
		{
			try
			{
				_ignoreCallbacks = true;
				IsInitialized = false;

				// The view model is created once and reused on reconfiguration, so the handler is
				// attached only once.
				if (this.MultipleDefinitionQueryBuilder == null)
				{
					this.MultipleDefinitionQueryBuilder = new MultipleDefinitionQueryViewModel();
					this.MultipleDefinitionQueryBuilder.PropertyChanged += MultipleDefinitionQueryBuilder_PropertyChanged;
				}
				// The UI is disabled when there is no configuration or no MapMember, but
				// initialization still runs with a null map member.
				UpdateQueryBuilderProps();
				
				var configProps = this.ConfigureControl;
				var mapMember = configProps?.MapMember;

				var isChild = false;
				// Only a StreamLayer is initialized as a child.
				if (mapMember is StreamLayer)
				{
					isChild = true;
				}
				
				var activeQuery = configProps?.ActiveDefinitionFilter;
				var otherQueries = configProps?.DefinitionFilters;

				await this.MultipleDefinitionQueryBuilder.InitializeAsync(mapMember, activeQuery?.Name, activeQuery?.DefinitionExpression, otherQueries?.ToArray(), isChild);
				
				// If InitializeAsync throws, IsInitialized stays false, yet the finally block
				// still re-enables callbacks.
				IsInitialized = true;
			}
			finally
			{
				_ignoreCallbacks = false;
				if (_configurePending)
				{
					_configurePending = false;
					Util.NonAwaitCall(CreateRealContent(), nameof(CreateRealContent));
				}
			}

		}

		/// <summary>
		/// Occurs when the backing view model is modified
		/// </summary>
		private void MultipleDefinitionQueryBuilder_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is MultipleDefinitionQueryViewModel vm)
			{
				if (e.PropertyName == nameof(MultipleDefinitionQueryViewModel.IsModified))
				{
					// IsModified follows only the view model's IsModified notifications and is
					// false until the first one.
					this.SetValue(IsModifiedPropertyKey, vm.IsModified);
				}
			}
			
		}

		/// <summary>
		/// Update the control properties
		/// </summary>
		private void UpdateQueryBuilderProps()
		{
			this.LayoutRoot.IsEnabled = this.ConfigureControl?.IsValid() ?? false;
		}
		#endregion
	}
}
