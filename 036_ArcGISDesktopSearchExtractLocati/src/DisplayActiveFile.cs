/*
 * Wraps a file path as a selectable item with an active flag and keeps that flag in step with the
 * collection's choice of active file. Only the nested collection sets IsActive, which C# allows
 * because a nested class may use its outer class's private setter; each override clears every flag
 * before passing the change to the base.
 */
namespace ArcGIS.Desktop.Search.ExtractLocations
{
    class DisplayActiveFile : SelectablePath
    {
        public DisplayActiveFile(string fullPath) : base(fullPath) { }
        public static implicit operator DisplayActiveFile(string fullPath)
        {
            return new DisplayActiveFile(fullPath);
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            private set { SetProperty(ref _isActive, value); }
        }

        /// <summary>
        /// intended to be the container for files that exist on the user's file system that the AddIn has opened in the tool explicitly or implicitly
        /// </summary>
        internal class DisplayActiveFileCollection : ObservableActiveUniqueCollection<DisplayActiveFile>
        {
            public DisplayActiveFileCollection() :base()
            {
            }

            protected override void clearActive()
            {
                foreach (var item in this)
                {
                    item.IsActive = false;
                }
                base.clearActive();
            }

            protected override void setActive(DisplayActiveFile item)
            {
                foreach (var lItem in this)
                {
                    lItem.IsActive = false;
                }
                // Marks both the element stored at item's position and item itself, so the flag is
                // set even when the two are distinct objects.
                var dItem = this[IndexOf(item)];
                dItem.IsActive = true;
                item.IsActive = true;
                base.setActive(item);
            }
        }
    }
}
