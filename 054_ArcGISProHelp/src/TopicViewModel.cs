/*
 * Tree node for a single help topic, exposing its title, location and note text. Every instance
 * registers itself in a static table keyed by its Topic, so GetTopicViewModel can map model topics
 * back to the node already built. Selecting a node navigates the root model to it unless
 * ShouldNavigate is switched off at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ArcGIS.Pro.Help
{
    internal class TopicViewModel : TreeViewItemViewModel
    {
        private readonly Topic _topic;
        private bool _shouldNavigate = true;
        internal static Dictionary<Topic, TopicViewModel> _topics;

        internal TopicViewModel(Topic topic, TreeViewItemViewModel parent)
            : base(parent, false)
        {
            _topic = topic;
            if (_topics == null)
            {
                _topics = new Dictionary<Topic, TopicViewModel>();
            }
            // Dictionary.Add throws on a duplicate key, so a given Topic can have only one view
            // model. Callers reuse existing nodes through GetTopicViewModel.
            _topics.Add(topic, this);
        }

        /// <summary>
        /// Returns the registered node. If none exists and create is true, it builds a parentless
        /// node, which registers itself; otherwise it returns null.
        /// </summary>
        internal static TopicViewModel GetTopicViewModel(Topic topic, bool create = false)
        {
            if (_topics.ContainsKey(topic))
            {
                return _topics[topic];
            }

            if (create)
            {
                return new TopicViewModel(topic, null);
            }

            return null;
        }

        public String Title
        {
            get
            {
                return _topic.Title;
            }
        }

        public ImageSource ImagePath
        {
            get
            {
                return System.Windows.Application.Current.Resources["EditingSketchTool32"] as ImageSource;
            }
        }

        public bool IsTopic
        {
            get
            {
                return true;
            }
        }

        public bool HideNote { get; set; }

        public String Note
        {
            get
            {
                // A topic without a note reads as an empty string.
                if (_topic.Note == null)
                {
                    return string.Empty;
                }
                return _topic.Note.Text;
            }
            set
            {
                _topic.Note.Text = value;
            }
        }

        public String Location
        {
            get
            {
                return _topic.Location;
            }
        }

        internal bool ShouldNavigate
        {
            get { return _shouldNavigate; }
            set { _shouldNavigate = value; }
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
                // Deselecting never navigates. RootViewModel clears ShouldNavigate around its own
                // selection to avoid a second navigation.
                if (value && ShouldNavigate)
                {
                    RootViewModel.Current.Navigate(this);
                }
            }
        }

        internal Topic Topic
        {
            get { return _topic; }
        }
    }
}
