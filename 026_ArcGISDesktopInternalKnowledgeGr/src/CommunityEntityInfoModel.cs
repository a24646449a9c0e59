/*
 * Holds one entity row of a community: its table-and-id key, its display and type names, and
 * selection and highlight flags that raise change notifications. IsSelected and IsTypeSelected
 * mirror each other, so setting either one updates both values and notifies both names.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    using ArcGIS.Desktop.Framework.Contracts;

    public class CommunityEntityInfoModel : PropertyChangedBase
    {
        /// <summary>
        /// Set only in the constructor and never replaced, so it identifies the entity for the
        /// model's whole life.
        /// </summary>
        private (TableId TableId, long Id) _key;

        private string _displayName;

        private string _typeName;

        private bool _isSelected;
        private bool _isTypeSelected;
        private bool _isKeyboardSelected;

        private bool _isEntityNameHighlighted;
        private bool _isEntityTypeHighlighted;

        public CommunityEntityInfoModel((TableId TableId, long Id) key)
        {
            _key = key;
        }

        public (TableId TableId, long Id) Key => _key;

        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                _displayName = value;

                NotifyPropertyChanged(() => DisplayName);
            }
        }

        public string TypeName
        {
            get
            {
                return _typeName;
            }

            set
            {
                _typeName = value;

                NotifyPropertyChanged(() => TypeName);
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            // Writes the type flag through its field rather than its setter, so the two setters
            // never call each other in a loop.
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(() => IsSelected);

                _isTypeSelected = value;
                NotifyPropertyChanged(() => IsTypeSelected);
            }
        }

        public bool IsTypeSelected
        {
            get
            {
                return _isTypeSelected;
            }

            // Mirror of IsSelected's setter; after either setter runs, both flags are equal.
            set
            {
                _isTypeSelected = value;
                NotifyPropertyChanged(() => IsTypeSelected);

                _isSelected = value;
                NotifyPropertyChanged(() => IsSelected);
            }
        }

        public bool IsKeyboardSelected
        {
            get
            {
                return _isKeyboardSelected;
            }

            // Independent of the two selection flags; CommunityInfoModel clears it on each entity
            // when the entity types column loses its highlight.
            set
            {
                _isKeyboardSelected = value;
                NotifyPropertyChanged(() => IsKeyboardSelected);
            }
        }

        public bool IsEntityNameHighlighted
        {
            get
            {
                return _isEntityNameHighlighted;
            }

            set
            {
                _isEntityNameHighlighted = value;

                NotifyPropertyChanged(() => IsEntityNameHighlighted);
            }
        }

        public bool IsEntityTypeHighlighted
        {
            get
            {
                return _isEntityTypeHighlighted;
            }

            set
            {
                _isEntityTypeHighlighted = value;

                NotifyPropertyChanged(() => IsEntityTypeHighlighted);
            }
        }
    }
}
