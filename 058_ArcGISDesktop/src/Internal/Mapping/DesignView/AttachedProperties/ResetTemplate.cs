/*
 * Attached property that makes a ContentPresenter rebuild its template whenever a named property
 * changes on its data context. Setting the property registers one listener per presenter in a
 * static table keyed by weak references. The listener follows DataContextChanged and moves its
 * PropertyChanged subscription to the new context. On a matching change, it sets ContentTemplate
 * to null and back. Both the setter and the change callback go through Listen, which reuses an
 * existing listener and only updates its property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttachedProperties
{
  internal static class ResetTemplate
  {
    public static readonly DependencyProperty ResetPresenterContentTemplateProperty =
        DependencyProperty.RegisterAttached("ResetPresenterContentTemplate",
        typeof(string), typeof(ResetTemplate), new PropertyMetadata(OnResetPresenterContentTemplateChanges));

    public static string GetResetPresenterContentTemplate(DependencyObject obj)
    {
      return (string)obj.GetValue(ResetPresenterContentTemplateProperty);
    }

    public static void SetResetPresenterContentTemplate(DependencyObject obj, string propertyName)
    {
      // Registers here as well as in the change callback, so setting an unchanged value, which
      // raises no callback, still gets a listener. Listen never adds a second listener for the
      // same presenter.
      var cp = obj as ContentPresenter;
      if (cp != null)
      {
        DataContexListener.Listen(cp, propertyName);
      }
      obj.SetValue(ResetPresenterContentTemplateProperty, propertyName);
    }
    private class DataContexListener
    {
      /// <summary>
      /// Weak keys and the listener's weak Target let presenters be collected, while the table
      /// holds listeners strongly. Dead entries are pruned during each Listen scan.
      /// </summary>
      private static readonly Dictionary<WeakReference<ContentPresenter>, DataContexListener> _hashtable = new Dictionary<WeakReference<ContentPresenter>, DataContexListener>();

      public static void Listen(ContentPresenter target, string propertyName)
      {
        DataContexListener listener = null;
        // find ContentPresenter already in the table
        foreach (var key in _hashtable.Keys.ToArray())
        {

          ContentPresenter value;
          if (!key.TryGetTarget(out value))
          {
            _hashtable.Remove(key);
          }
          DataContexListener found;
          // A dead key leaves value null, which cannot equal the live target, so no lookup follows
          // its removal.
          if (value == target && _hashtable.TryGetValue(key, out found))
          {
            listener = found;
            break;
          }
        }


        // Not found ? add it !
        if (listener == null)
        {
          listener = new DataContexListener(){Target = target,PropertyName = propertyName};
          _hashtable[new WeakReference<ContentPresenter>(target)] = listener;
          // Subscribed once per presenter. A data context already present at this point is only
          // picked up when DataContextChanged next fires.
          target.DataContextChanged += listener.ContentPresenter_DataContextChanged;
        }
        //Update the target propertyName
        listener.PropertyName = propertyName;
      }

      private WeakReference<ContentPresenter> _target;

      private ContentPresenter Target
      {
        get
        {
          ContentPresenter target;
          return _target != null && _target.TryGetTarget(out target) ? target : null;
        }
        set { _target = new WeakReference<ContentPresenter>(value); }
      }

      private string PropertyName
      {
        get;
        set;
      }

      public void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        var target = Target;
        if (target != null && e.PropertyName == PropertyName)
        {
          //Trick to force resetTemplate
          var oldValue = target.ContentTemplate;
          // Nulling and restoring the same template makes WPF apply it again, rebuilding the
          // presented content.
          target.ContentTemplate = null;
          target.ContentTemplate = oldValue;
        }
      }

      private void ContentPresenter_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
        var oldDataContext = e.OldValue as INotifyPropertyChanged;
        var newDataContext = e.NewValue as INotifyPropertyChanged;
        if (oldDataContext != null)
        {
          oldDataContext.PropertyChanged -= DataContext_PropertyChanged;
        }
        // In case of...
        DataContext_PropertyChanged(null, new PropertyChangedEventArgs(PropertyName));
        if (newDataContext != null)
        {
          newDataContext.PropertyChanged += DataContext_PropertyChanged;
        }
      }
    }


    private static void OnResetPresenterContentTemplateChanges(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var cp = d as ContentPresenter;
      if (cp != null)
      {
        // Keeps the listener's watched name in step whenever the attached value changes.
        DataContexListener.Listen(cp, e.NewValue as string);
      }
    }
  }
}
