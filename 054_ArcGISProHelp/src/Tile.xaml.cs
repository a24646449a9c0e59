/*
 * User control for a browser tile. Title and IsTopic (default false) are dependency properties, so
 * both can be bound and styled in XAML. ImagePath is a plain property without change notification,
 * so bindings to it do not see later changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Pro.Help
{
    /// <summary>
    /// User control for the browser tiles.
    /// </summary>
    public partial class Tile : UserControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(String), typeof(Tile));

        public static readonly DependencyProperty IsTopicProperty =
            DependencyProperty.Register("IsTopic", typeof(bool), typeof(Tile), new PropertyMetadata(false));

        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsTopic
        {
            get { return (bool)GetValue(IsTopicProperty); }
            set { SetValue(IsTopicProperty, value); }
        }

        public string ImagePath
        {
            get;
            set;
        }

        public Tile()
        {
            InitializeComponent();

        }
    }
}
