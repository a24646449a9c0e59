/*
 * Keeps a typed copy of an element's DataContext and calls the virtual Update when the behavior
 * attaches and again on every DataContext change. A null context is stored as default(C). A
 * non-null context of any other type throws.
 */
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Core.Views;

internal class BehaviorContext<T, C> : Behavior<T> where T : FrameworkElement
{
	private C _dataContext;

	public C DataContext
	{
		get
		{
			return _dataContext;
		}
		internal set
		{
			_dataContext = value;
		}
	}

	protected override void OnAttached()
	{
		base.OnAttached();
		if (base.AssociatedObject.DataContext is C)
		{
			_dataContext = (C)(object)base.AssociatedObject.DataContext;
		}
		else
		{
			if (base.AssociatedObject.DataContext != null)
			{
				throw new Exception($"BehaviorContext didn't receive the correct data context! Found: {base.AssociatedObject.DataContext}");
			}
			_dataContext = default(C);
		}
		// The handler is subscribed only after the first Update, and OnDetaching unsubscribes it
		// so the element stops calling into a detached behavior.
		Update();
		base.AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
	}

	public void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		if (e.NewValue is C)
		{
			_dataContext = (C)e.NewValue;
		}
		else
		{
			if (e.NewValue != null)
			{
				throw new Exception($"BehaviorContext didn't receive the correct data context! Found: {e.NewValue}");
			}
			_dataContext = default(C);
		}
		Update();
	}

	protected virtual void Update()
	{
	}

	protected override void OnDetaching()
	{
		base.OnDetaching();
		base.AssociatedObject.DataContextChanged -= AssociatedObject_DataContextChanged;
	}
}
