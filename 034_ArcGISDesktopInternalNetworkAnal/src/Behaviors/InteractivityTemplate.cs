using System.Windows;
using Microsoft.Xaml.Behaviors;
using TriggerBase = Microsoft.Xaml.Behaviors.TriggerBase;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Behaviors
{
    public sealed class InteractivityTemplate : DataTemplate
    {
    }

    /// <summary>
    /// Holds the behaviors and triggers declared in an InteractivityTemplate until they are copied
    /// onto the target element. The lists are created the first time they are accessed.
    /// </summary>
    public sealed class InteractivityItems : FrameworkElement
    {
        private System.Collections.Generic.List<Behavior> _behaviors;

        private System.Collections.Generic.List<TriggerBase> _triggers;

        public System.Collections.Generic.List<TriggerBase> Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    _triggers = new System.Collections.Generic.List<TriggerBase>();
                }
                return _triggers;
            }
        }

        public System.Collections.Generic.List<Behavior> Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new System.Collections.Generic.List<Behavior>();
                }
                return _behaviors;
            }
        }

        #region DependencyProperty

        // Using a DependencyProperty as the backing store for Template.
        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.RegisterAttached("Template", typeof(InteractivityTemplate), typeof(InteractivityItems), new PropertyMetadata(null, OnTemplateChanged));

        public static InteractivityTemplate GetTemplate(DependencyObject obj)
        {
            return (InteractivityTemplate)obj.GetValue(TemplateProperty);
        }

        public static void SetTemplate(DependencyObject obj, InteractivityTemplate value)
        {
            obj.SetValue(TemplateProperty, value);
        }

        /// <summary>
        /// Expects the template's root to be an InteractivityItems element. Each load creates new
        /// behavior and trigger instances, so one template can be shared by many elements. Items
        /// are added to any that already exist. Setting the property to null does nothing here.
        /// </summary>
        static void OnTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InteractivityTemplate dt = (InteractivityTemplate)e.NewValue;
            if (dt == null)
            {
                return;
            }
            // A template is sealed before use, so LoadContent can be called on it.
            dt.Seal();
            var ic = (InteractivityItems)dt.LoadContent();

            var Behaviors = Interaction.GetBehaviors(d);
            var Triggers = Interaction.GetTriggers(d);

            foreach (Behavior b in ic.Behaviors)
            {
                Behaviors.Add(b);
            }

            foreach (TriggerBase t in ic.Triggers)
            {
                Triggers.Add(t);
            }
        }

        #endregion
    }
}
