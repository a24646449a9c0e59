/*
 * Announces the highlighted part of a community row to screen readers. A DataGrid behavior watches
 * the CommunityInfoModel bound to HighlightedItem. When one of that model's highlight flags or its
 * entity selection changes, the behavior picks a text for the highlighted field, writes it into
 * the TextHost TextBlock and raises a LiveRegionChanged automation event on that block. Model
 * subscriptions move to the new model in the property-changed callback, are dropped on Unloaded
 * and on detaching, and are restored on Loaded. Without a TextHost that already has an automation
 * peer, nothing is announced.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using Microsoft.Xaml.Behaviors;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class CommunityNarratorBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// The TextBlock that receives the announced text; while it is null, SetNarratorValue does
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty TextHostProperty = DependencyProperty.Register(
   "TextHost",
   typeof(TextBlock),
   typeof(CommunityNarratorBehavior),
   new FrameworkPropertyMetadata(null)
   );

        public TextBlock TextHost
        {
            get
            {
                return (TextBlock)GetValue(TextHostProperty);
            }
            set
            {
                SetValue(TextHostProperty, value);
            }
        }

        /// <summary>
        /// Registered as attached but read and written through the instance property below; the
        /// callback acts only when the target object is this behavior.
        /// </summary>
        public static readonly DependencyProperty HighlightedItemProperty = DependencyProperty.RegisterAttached(
            "HighlightedItem",
            typeof(object),
            typeof(CommunityNarratorBehavior),
            new PropertyMetadata(default(object), OnHighlightedItemPropertyChanged));

        public object HighlightedItem
        {
            get => GetValue(HighlightedItemProperty);
            set => SetValue(HighlightedItemProperty, value);
        }

        /// <summary>
        /// Unsubscribing the old model first keeps a replaced community from still triggering
        /// announcements; the new community is announced at once, before its events are hooked.
        /// </summary>
        private static void OnHighlightedItemPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            if (dp is CommunityNarratorBehavior behavior)
            {
                if (e.OldValue is CommunityInfoModel oldCommunity)
                {
                    oldCommunity.PropertyChanged -= behavior.Community_PropertyChanged;
                    oldCommunity.EntitySelectionChanged -= behavior.Community_EntitySelectionChanged;
                }
                if (e.NewValue is CommunityInfoModel newCommunity)
                {
                    behavior.HandleHighlightedItem(newCommunity);
                    newCommunity.PropertyChanged += behavior.Community_PropertyChanged;
                    newCommunity.EntitySelectionChanged += behavior.Community_EntitySelectionChanged;
                }
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            DetachCommunity(HighlightedItem);
            base.OnDetaching();
        }

        /// <summary>
        /// Removing the handlers before adding them keeps the subscription single, because the
        /// property callback may already have hooked this model and a second pair would announce
        /// every change twice.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            if (HighlightedItem is CommunityInfoModel community)
            {
                DetachCommunity(community);
                community.PropertyChanged += Community_PropertyChanged;
                community.EntitySelectionChanged += Community_EntitySelectionChanged;
            }
        }

        /// <summary>
        /// Together with Loaded this pauses announcements while the grid is off screen, without
        /// clearing HighlightedItem.
        /// </summary>
        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            DetachCommunity(HighlightedItem);
        }

        private void DetachCommunity(object item)
        {
            if (item is CommunityInfoModel community)
            {
                community.PropertyChanged -= Community_PropertyChanged;
                community.EntitySelectionChanged -= Community_EntitySelectionChanged;
            }
        }

        /// <summary>
        /// Only the seven highlight flags trigger an announcement, matched as literal strings, so a
        /// renamed model property silently stops announcing; other changes such as ShowAllItems are
        /// ignored here.
        /// </summary>
        private void Community_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is CommunityInfoModel community &&
                (e.PropertyName == "IsPartitionHighlighted" ||
                e.PropertyName == "IsIdHighlighted" ||
                e.PropertyName == "IsEntitiesCountHighlighted" ||
                (e.PropertyName == "IsEntityNamesHighlighted") ||
                (e.PropertyName == "IsEntityTypesHighlighted") ||
                (e.PropertyName == "IsMoreEntityNamesHighlighted") ||
                (e.PropertyName == "IsMoreEntityTypesHighlighted"))
                )
            {
                HandleHighlightedItem(community);
            }
        }

        /// <summary>
        /// Invoke runs the handler synchronously on the UI thread and blocks the raising thread
        /// until the text has been set.
        /// </summary>
        private void Community_EntitySelectionChanged(CommunityInfoModel community)
        {
            // Use Application.Current.Dispatcher to work with UI elements
            Application.Current.Dispatcher.Invoke(() =>
            {
                // This code runs on the UI thread
                HandleHighlightedItem(community);
            });
        }

        /// <summary>
        /// The flags are tested in a fixed order and the first true one wins. The entity branches
        /// speak only when the grid's DataContext is a CommunityViewModel. Example: in
        /// sub-selection mode with two selected entities, both of type Road, the names branch
        /// speaks the multiple-entities caption while the types branch speaks "Road", since
        /// Distinct leaves one type name. Outside sub-selection mode the multiple captions are
        /// always used. The names and types branches are skipped while their "more" button is
        /// highlighted, so the button branches below handle that case.
        /// </summary>
        private void HandleHighlightedItem(CommunityInfoModel community)
        {
            if (community.IsPartitionHighlighted)
            {
                SetNarratorValue($"{community.Partition}");
            }
            else if (community.IsIdHighlighted)
            {
                SetNarratorValue($"{community.Id}");
            }
            else if (community.IsEntitiesCountHighlighted)
            {
                SetNarratorValue($"{community.EntitiesCount}");
            }
            else if (community.IsEntityNamesHighlighted && !community.IsMoreEntityNamesHighlighted)
            {
                if (AssociatedObject.DataContext is CommunityViewModel communityVM)
                {
                    string narratorValue = Resources.Lch_MultipleEntitiesCaption;
                    if (communityVM.IsInSubSelectionMode)
                    {
                        var entities = community.Entities.Where(ent => ent.IsSelected).ToList();
                        if (entities.Count == 1)
                        {
                            narratorValue = entities[0].DisplayName;
                        }
                    }
                    SetNarratorValue(narratorValue);
                }
            }
            else if (community.IsEntityTypesHighlighted && !community.IsMoreEntityTypesHighlighted)
            {
                if (AssociatedObject.DataContext is CommunityViewModel communityVM)
                {
                    string narratorValue = Resources.Lch_MultipleEntityTypesCaption;
                    if (communityVM.IsInSubSelectionMode)
                    {
                        var typeNames = community.Entities.Where(ent => ent.IsSelected).Select(ent => ent.TypeName).Distinct().ToList();
                        if (typeNames.Count == 1)
                        {
                            narratorValue = typeNames[0];
                        }
                    }
                    SetNarratorValue(narratorValue);
                }
            }
            else if (community.IsMoreEntityNamesHighlighted)
            {
                // ShowAllItems true means the list is already expanded, so the button is announced
                // as its show-less caption.
                string narratorValue = community.ShowAllItems ? Resources.Lch_ShowLessEntitiesButtonCaption : Resources.Lch_ShowMoreEntitiesButtonCaption;
                SetNarratorValue(narratorValue);
            }
            else if (community.IsMoreEntityTypesHighlighted)
            {
                string narratorValue = community.ShowAllItems ? Resources.Lch_ShowLessEntityTypesButtonCaption : Resources.Lch_ShowMoreEntityTypesButtonCaption;
                SetNarratorValue(narratorValue);
            }
        }



        /// <summary>
        /// UIElementAutomationPeer.FromElement returns only a peer that already exists, so no text
        /// is written until automation has created one for TextHost. A null or empty value leaves
        /// the previous text in place.
        /// </summary>
        private void SetNarratorValue(string narratorValue)
        {
            if (TextHost != null)
            {
                var peer = UIElementAutomationPeer.FromElement(TextHost);
                if (peer != null && !string.IsNullOrEmpty(narratorValue))
                {
                    TextHost.Text = narratorValue;
                    // The text is assigned before the event is raised, so listeners reading the
                    // live region get the new value.
                    peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
                }
            }
        }

    }
}
