/*
 * Detaches a WPF element from whatever container now holds it. The parent is looked up in the
 * visual tree first, falling back to the logical tree if there is none. The child is then removed
 * according to the parent's kind: an items collection, panel children, a decorator's child or a
 * content property. Exceptions are written to trace output instead of being thrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

public static class UIElementExtensions
{
	public static void RemoveExistingParent(this UIElement child)
	{
		try
		{
			DependencyObject visualOrLogicalParent = GetVisualOrLogicalParent(child, useVisualTree: true) ?? GetVisualOrLogicalParent(child, useVisualTree: false);
			// With no parent in either tree there is nothing to detach, so the element is left
			// untouched.
			if (visualOrLogicalParent == null)
			{
				return;
			}
			if (visualOrLogicalParent is ItemsControl itemsControl)
			{
				if (itemsControl.Items.Contains(child))
				{
					itemsControl.Items.Remove(child);
				}
				return;
			}
			if (visualOrLogicalParent is Panel panel)
			{
				if (panel.Children.Contains(child))
				{
					panel.Children.Remove(child);
				}
				return;
			}
			if (visualOrLogicalParent is Decorator decorator)
			{
				if (decorator.Child == child)
				{
					decorator.Child = null;
				}
				return;
			}
			if (visualOrLogicalParent is ContentPresenter contentPresenter)
			{
				if (contentPresenter.Content == child)
				{
					contentPresenter.Content = null;
				}
				return;
			}
			if (visualOrLogicalParent is ContentControl contentControl && contentControl.Content == child)
			{
				contentControl.Content = null;
			}
		}
		catch (Exception ex)
		{
			Trace.WriteLine("UIElement Extensions - " + ex.Message);
		}
	}

	/// <summary>
	/// The visual lookup only runs for Visual instances and gives null for anything else, which
	/// lets the caller fall back to the logical parent.
	/// </summary>
	private static DependencyObject? GetVisualOrLogicalParent(DependencyObject depObj, bool useVisualTree)
	{
		DependencyObject? dependencyObject = null;
		if (useVisualTree)
		{
			if (depObj is Visual)
			{
				dependencyObject = VisualTreeHelper.GetParent(depObj);
			}
		}
		else
		{
			dependencyObject = LogicalTreeHelper.GetParent(depObj);
		}
		return dependencyObject;
	}
}
