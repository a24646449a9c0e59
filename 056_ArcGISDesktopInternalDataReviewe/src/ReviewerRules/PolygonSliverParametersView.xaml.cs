using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class PolygonSliverParametersView : UserControl, INotifyDataErrorInfo, IComponentConnector
	{
		private bool _contentLoaded;

		public static readonly DependencyProperty ThinnessRatioProperty = DependencyProperty.Register("ThinnessRatio", typeof(double), typeof(PolygonSliverParametersView), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public static readonly DependencyProperty MaximumAreaProperty = DependencyProperty.Register("MaximumArea", typeof(double), typeof(PolygonSliverParametersView), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnItemChanged));

		public static readonly DependencyProperty SelectedAreaUnitProperty = DependencyProperty.Register("SelectedAreaUnit", typeof(object), typeof(PolygonSliverParametersView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnItemChanged));

		public static readonly DependencyProperty HasValidationErrorsProperty = DependencyProperty.Register("HasValidationErrors", typeof(bool), typeof(PolygonSliverParametersView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public static readonly DependencyProperty ConvertOnChangeUnitProperty = DependencyProperty.Register("ConvertOnChangeUnit", typeof(bool), typeof(PolygonSliverParametersView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public double ThinnessRatio
		{
			get
			{
				return (double)GetValue(ThinnessRatioProperty);
			}
			set
			{
				SetValue(ThinnessRatioProperty, value);
			}
		}

		public double MaximumArea
		{
			get
			{
				return (double)GetValue(MaximumAreaProperty);
			}
			set
			{
				SetValue(MaximumAreaProperty, value);
			}
		}

		public object SelectedAreaUnit
		{
			get
			{
				return GetValue(SelectedAreaUnitProperty);
			}
			set
			{
				SetValue(SelectedAreaUnitProperty, value);
			}
		}

		public bool HasValidationErrors
		{
			get
			{
				return (bool)GetValue(HasValidationErrorsProperty);
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public bool ConvertOnChangeUnit
		{
			get
			{
				return (bool)GetValue(ConvertOnChangeUnitProperty);
			}
			set
			{
				SetValue(ConvertOnChangeUnitProperty, value);
			}
		}

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public PolygonSliverParametersView()
		{
			this.InitializeComponent();
		}

		private static void OnItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PolygonSliverParametersView polygonSliverParametersView = d as PolygonSliverParametersView;
			if (e.Property == SelectedAreaUnitProperty)
			{
				UnitVM newUnit = e.NewValue as UnitVM;
				UnitVM oldUnit = e.OldValue as UnitVM;
				if (!object.Equals(newUnit?.Key, oldUnit?.Key))
				{
					if (oldUnit != null && newUnit != null && polygonSliverParametersView != null && polygonSliverParametersView.ConvertOnChangeUnit)
					{
						polygonSliverParametersView.MaximumArea = newUnit.ConvertFromBase(oldUnit.ConvertToBase(polygonSliverParametersView.MaximumArea));
					}
					polygonSliverParametersView?.SetValue(SelectedAreaUnitProperty, e.NewValue);
				}
			}
			else if (!object.Equals(e.NewValue, e.OldValue))
			{
				polygonSliverParametersView?.SetValue(e.Property, e.NewValue);
			}
			polygonSliverParametersView?.ErrorsChanged?.Invoke(polygonSliverParametersView, new DataErrorsChangedEventArgs(MaximumAreaProperty.Name));
			polygonSliverParametersView?.ErrorsChanged?.Invoke(polygonSliverParametersView, new DataErrorsChangedEventArgs(SelectedAreaUnitProperty.Name));
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property != HasValidationErrorsProperty && HasValidationErrors != HasErrors)
			{
				SetValue(HasValidationErrorsProperty, HasErrors);
			}
		}

		public IEnumerable GetErrors(string propertyName)
		{
			ValidationError[] source;
			if (!Validation.GetHasError(this))
			{
				source = null;
			}
			else
			{
				System.Collections.ObjectModel.ReadOnlyObservableCollection<ValidationError> readOnlyObservableCollection = Validation.GetErrors(this);
				if (readOnlyObservableCollection == null)
				{
					source = null;
				}
				else
				{
					source = readOnlyObservableCollection.ToArray();
				}
			}
			if (source == null)
			{
				source = Array.Empty<ValidationError>();
			}
			List<object> errorContents = new List<object>();
			foreach (ValidationError validationError in source)
			{
				if (validationError.BindingInError is BindingExpression bindingExpression && bindingExpression.TargetProperty?.Name == propertyName)
				{
					errorContents.Add(validationError.ErrorContent);
				}
				else if (validationError.BindingInError is MultiBindingExpression multiBindingExpression && multiBindingExpression.TargetProperty?.Name == propertyName)
				{
					errorContents.Add(validationError.ErrorContent);
				}
			}
			switch (propertyName)
			{
			case "MaximumArea":
				if (MaximumArea <= 0.0 && SelectedAreaUnit != null)
				{
					errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
				}
				break;
			case "SelectedAreaUnit":
				if (MaximumArea > 0.0 && SelectedAreaUnit == null)
				{
					errorContents.Add(ReviewerRulesRes.PolygonGapIsSliverAreaMissingValue);
				}
				break;
			}
			if (errorContents.Count == 0)
			{
				return null;
			}
			return errorContents;
		}

		public bool HasErrors
		{
			get
			{
				if (MaximumArea <= 0.0 && SelectedAreaUnit != null)
				{
					return true;
				}
				if (MaximumArea > 0.0 && SelectedAreaUnit == null)
				{
					return true;
				}
				if (Validation.GetHasError(this))
				{
					return Validation.GetErrors(this)?.Count > 0;
				}
				return false;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "9.0.8.0")]
		public void InitializeComponent()
		{
			bool contentLoaded = this._contentLoaded;
			if (!contentLoaded)
			{
				this._contentLoaded = true;
				Uri resourceLocator = new Uri("/ArcGIS.Desktop.DataReviewer;component/reviewerrules/polygonsliverparametersview.xaml", UriKind.Relative);
				Application.LoadComponent(this, resourceLocator);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "9.0.8.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			this._contentLoaded = true;
		}
	}
}
