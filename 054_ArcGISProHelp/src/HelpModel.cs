/*
 * Builds the help viewer's model at construction. It picks the content folder from the UI culture
 * and an optional /config: argument, loads the context-ID map, merges the table of contents
 * through HelpRegistry, and loads the user's bookmarks and notes XML. GetTopics turns
 * table-of-contents elements into Topic and Book objects on demand, and each topic with a path is
 * registered in a path-keyed map and linked to a matching bookmark or note. Bookmarks and notes
 * live both in lists and as elements of one XML document, so the add, move and delete methods
 * change both, and Save writes that document back. The static helpers go through the last
 * constructed instance, so a HelpModel must exist before they are called.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Framework;
using System.Globalization;

namespace ArcGIS.Pro.Help
{
    internal class HelpModel
    {
        #region Private Members
        /// <summary>
        /// Add-in help entries handed to HelpRegistry during Init, then cleared and set to null, so
        /// no member may use it after Init.
        /// </summary>
        private List<HelpEntry> _helpEntryList = new List<HelpEntry>();
        private const string TopicPageTag = "topicref";
        private const string PathAttribute = "path";
        private const string BookmarkElement = "Bookmark";
        private const string NoteElement = "Note";
        private const string TitleAttribute = "navtitle";
        private const string RootFolderId   = "0301";
        private List<Note> _notes = new List<Note>();
        private List<Bookmark> _bookmarks = new List<Bookmark>();
        /// <summary>
        /// Merged table-of-contents document returned by HelpRegistry; RootTopics and RootNodes
        /// read its root.
        /// </summary>
        private XDocument _xmlDoc;
        /// <summary>
        /// The user's bookmarks and notes document: Bookmark and Note elements under one root, each
        /// keyed by its path attribute.
        /// </summary>
        private XDocument _bookmarksDoc;
        /// <summary>
        /// Context-ID map whose root children carry id and url attributes; FindTopic searches it.
        /// </summary>
        private XDocument _helpContextIDs;
        /// <summary>
        /// File location set by GetBookmarksDoc and reused by InternalSave, so saving writes back
        /// to the file that was read.
        /// </summary>
        private string _path;
        private const string HelpFileExt = ".htm";
        private string HelpFolder = "help";
        private const  string HelpContextID = "helpid";
        /// <summary>
        /// Topics keyed by their path attribute; the first topic registered for a path keeps the
        /// key, and DisconnectedTopic objects created for notes occupy keys too.
        /// </summary>
        private Dictionary<string, Topic> _topicMap = new Dictionary<string, Topic>();
        /// <summary>
        /// Bookmarks read from the file, keyed by path; only LoadBookmarks fills it, so
        /// AddBookmark's new bookmarks are not in it.
        /// </summary>
        private Dictionary<string, Bookmark> _bookmarksMap = new Dictionary<string, Bookmark>();
        private string _searchIndex;
        /// <summary>
        /// Instance the static helpers (LoadChildren, GetRootHelpPath, GetTopicPath, Save) delegate
        /// to.
        /// </summary>
        private static HelpModel _this;
        #endregion

        #region Public Members
        public HelpModel()
        {
            // Recorded before Init so the static helpers reach this object; a later construction
            // replaces it.
            _this = this;
            // The return value is discarded; callers read IsValid instead.
            Init();
        }

        private bool Init()
        {
            // Locate the help files
            var exeFolder = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            // For example, an executable in C:\X\bin gives C:\X\Resources\help.
            string startPath = System.IO.Path.Combine(System.IO.Directory.GetParent(exeFolder).FullName, "Resources", HelpFolder);
            // Parse the command line for /config:<xyz> where xyz is the name of the configuration
            string cfgName = ParseCommandArgs();
            string xmlHelpContextIDs = "cxhelp.xml";

            // Locale-specific subfolder if one exists, otherwise startPath itself.
            HelpPath = GetHelpPath(startPath);

            // A configuration moves the content to <locale folder>\Configurations\<name> and the
            // context file to cxhelp_<name>.xml; for /config:Demo that is cxhelp_demo.xml, because
            // the name arrives lowercased.
            if (!string.IsNullOrEmpty(cfgName))
            {
                ShortConfigName = cfgName;
                IsConfiguration = true;
                HelpPath = System.IO.Path.Combine(HelpPath, "Configurations", cfgName);
                xmlHelpContextIDs = "cxhelp_" + cfgName + ".xml";
            }
            string rootFileName = System.IO.Path.Combine(HelpPath, "rootTOC.xml");
            // Fallback: with no rootTOC.xml in the chosen folder, startPath is tried and the
            // generic cxhelp.xml is restored, while IsConfiguration and ShortConfigName keep the
            // values set above.
            if (!System.IO.File.Exists(rootFileName))
            {
                rootFileName = System.IO.Path.Combine(startPath, "rootTOC.xml");
                if (!System.IO.File.Exists(rootFileName))
                {
                    App.ErrorMessage = Properties.Resources.InvalidInstall;

                    IsValid = false;
                    return false;
                }
                HelpPath = startPath;
                xmlHelpContextIDs = "cxhelp.xml";
            }
            // Only the path is stored; whether the Index folder exists is not checked here.
            string indexFileName = System.IO.Path.Combine(HelpPath, "Index");
            _searchIndex = indexFileName;

            // The context-ID file is always taken from startPath, never from the locale or
            // configuration folder.
            string xmlHelpContextFile = System.IO.Path.Combine(startPath, xmlHelpContextIDs);

            if (!System.IO.File.Exists(xmlHelpContextFile))
            {   App.ErrorMessage = Properties.Resources.InvalidInstall;
                IsValid = false;
                return false;
            }

            _helpContextIDs = XDocument.Load(xmlHelpContextFile);
            
            HelpRegistry registry = new HelpRegistry();
            _xmlDoc = registry.ProcessHelpPackages(rootFileName, _helpEntryList);

            // get the help version. Note root TOC must exist at the location.
            XElement topicRef = _xmlDoc.Root.Descendants(TopicPageTag).First();
            if (topicRef != null)
            {
                // The first topicref path is split on '/': for "a/b/c.htm" the help path is "a"
                // and the version "b". LoadBookmarks later uses that version.
                string[] segments = topicRef.Attribute(PathAttribute).Value.Split('/');
                App.Local.HelpPath = segments[0];
                App.Local.HelpVersion = segments[1];
            }

            // Title attribute of the root script, or null if that script was not valid.
            ConfigurationName = registry.MainTitle;
            _helpEntryList.Clear();
            _helpEntryList = null;
            // Order matters: LoadBookmarks needs this document and the HelpVersion set above, and
            // CreateTopic needs both the document and the bookmark map, so topics must be built
            // only after Init.
            _bookmarksDoc = GetBookmarksDoc();
            LoadBookmarks();
            IsValid = true;
            return true;
        }

        public bool IsConfiguration { get; set; }
        public string ConfigurationName { get; set; }

        internal string ShortConfigName { get; set; }

        /// <summary>
        /// Parse the command line for /config:<configName>
        /// </summary>
        /// <returns></returns>
        private string ParseCommandArgs()
        {
            // Returns the text after the first argument that starts with "/config:" in any case,
            // lowercased: "/CONFIG:MyCfg" gives "mycfg". It returns empty when no such argument
            // exists or the product type is not Pro.
            string cfgName = string.Empty;
            var args = Environment.GetCommandLineArgs();
            if (args == null) return string.Empty;
            if (!FrameworkApplication.IsRunningAsProProductType(ProProductType.Pro))
                return string.Empty;

           foreach (var arg in args)
            {
                if (arg.StartsWith("/config:", StringComparison.OrdinalIgnoreCase))
                {
                    cfgName = arg.ToLower().Replace("/config:", "");
                    break;
                }
            }
            return cfgName;
        }

        // locate the start folder for Docs, WebHelp or configuraiton
        private string GetHelpPath(string startPath)
        {
            // Tries the full culture name first (for example "fr-FR"), then the two-letter
            // language ("fr"), then falls back to startPath.
            System.Globalization.CultureInfo ci = CultureInfo.CurrentUICulture;

            // Check to see if the long locale name folder exists
            
            string localeFolder = ci.Name;
            string helpPath  = System.IO.Path.Combine(startPath, localeFolder);
            if (System.IO.Directory.Exists(helpPath))
            {
                return helpPath;
            }

            // If not; drop back to the two letter iso
             localeFolder = ci.TwoLetterISOLanguageName;
           
            helpPath = System.IO.Path.Combine(startPath, localeFolder);
            if (System.IO.Directory.Exists(helpPath))
            {
                return helpPath;
            }
            // default to the start folder
            return System.IO.Path.Combine(startPath);
        }

        internal bool IsValid { get; set; }
        internal string HelpPath { get; set; }

        internal string Index { get { return _searchIndex; } }
        private void OnNotesChanged(EventArgs e)
        {
            if (NotesChanged != null)
                NotesChanged(this, e);
        }
        private void OnBookmarksChanged(EventArgs e)
        {
            if (BookmarksChanged != null)
                BookmarksChanged(this, e);
        }
        /// <summary>
        /// Returns the live list, so changes made through it are seen by the model.
        /// </summary>
        internal List<Note> Notes
        {
            get { return _notes; }
        }
        internal List<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
        }
        /// <summary>
        /// Static entry that lets callers expand a node's children without holding the model.
        /// </summary>
        internal static List<Topic> LoadChildren(XElement node)
        {
            return _this.InternalLoadChildren(node);
        }
        internal List<Topic> InternalLoadChildren(XElement node)
        {
            List<Topic> topics = GetTopics(node);
            return topics;
        }
        /// <summary>
        /// Builds fresh Topic and Book objects on every read. Paths already in _topicMap keep their
        /// first registered topic.
        /// </summary>
        internal List<Topic> RootTopics
        {
            get
            {
                return GetTopics(_xmlDoc.Root);
            }
        }
        /// <summary>
        /// Looks only at direct children: topicref becomes a Topic, topichead a Book, and other
        /// element names are ignored. Deeper levels come from later LoadChildren calls.
        /// </summary>
        internal List<Topic> GetTopics(XElement element)
        {
            List<Topic> topics = new List<Topic>();
            var nodes = element.Elements();
            foreach (var node in nodes)
            {
                switch (node.Name.ToString())
                {
                    case TopicPageTag:
                        {
                            // this is a topic
                            Topic topic = CreateTopic(node);
                            topics.Add(topic);
                        }
                        break;
                    case "topichead":
                        {
                            Book book = CreateBook(node);
                            topics.Add(book);
                            break;
                        }
                }
            }
            return topics;
        }

        /// <summary>
        /// Cuts the token at its last '/' and returns the first map entry whose key contains that
        /// prefix. For "a/b/c.htm" the prefix is "a/b". Which match comes first follows the
        /// dictionary's enumeration order.
        /// </summary>
        internal Topic FindClosestTopic(Topic topic)
        {
            string token = topic.Token;
            int lastSep = token.LastIndexOf('/');
            string path = token.Substring(0, lastSep);
            foreach (var item in _topicMap)
            {
                if (item.Key.Contains(path))
                    return item.Value;
            }
            return null;
        }
        internal Topic CreateTopic(XElement element)
        {
            Topic topic = new Topic(element);
            var attr = element.Attribute(PathAttribute);
            // Only a non-empty path that is not yet a key is registered, so duplicates keep the
            // earlier topic.
            if ((attr != null) && (!string.IsNullOrEmpty(attr.Value)))
            {
                if (!_topicMap.ContainsKey(attr.Value))
                    _topicMap.Add(attr.Value, topic);
            }

            attr = element.Attribute("title");
            if (attr != null)
            {
                // fix bug NIM066477           
                string title = attr.Value.Trim();
                // Collapses each run of two or more whitespace characters into a single space.
                topic.Title = Regex.Replace(title, "\\s{2,}", " ");
            }

            // An empty path still sets Token and goes through the bookmark and note checks; only
            // registration in _topicMap skips it.
            attr = element.Attribute(PathAttribute);
            if (attr != null)
            {
                topic.Token = attr.Value;
                CheckForBookmark(attr.Value, topic);
                // A stored note is wrapped and added to _notes. Otherwise the topic gets an
                // unsaved placeholder Note that is kept out of _notes until AddNote initializes
                // it.
                var note = CheckForNote(attr.Value, topic);
                if (note != null)
                {
                    topic.Note = note;
                    _notes.Add(note);
                }
                else
                {
                    note = new Note(topic);
                    topic.Note = note;
                }
            }
            return topic;
        }

        internal Note CheckForNote(string token, Topic topic)
        {
            // Exact, case-sensitive match on the path attribute; only the first matching Note
            // element is used.
            var element = _bookmarksDoc.Descendants(NoteElement).Where(el => el.Attribute(PathAttribute) != null && string.Equals(el.Attribute(PathAttribute).Value, token));
            if (element.Count() == 0)
                return null;
            return new Note(element.First(), topic);
        }

        /// <summary>
        /// There are three things to resolve, the help download would identify new version of Pro
        /// and it may also identify new .msg version.
        /// 1. The messaging version during a download
        /// 2. The help version with each invocation (which may not be the same as the descript file).
        /// 3. The path to the help content still uses the instaled version number. That can update
        /// independant of the help version.
        /// </summary>
        private void LoadBookmarks()
        {
            // convert any add10.2 msg references into add10.3
            foreach (var node in _bookmarksDoc.Descendants())
            {
                // Every element with a path attribute is rewritten, not only bookmarks and notes.
                var attr = node.Attribute(PathAttribute);
                if (attr != null)
                {
                    // A path with no '/' makes the Split index throw; the catch leaves that
                    // attribute unchanged.
                    try
                    {
                        string path = attr.Value;
                        // The second '/'-separated segment is treated as the version and replaced
                        // everywhere in the path. With HelpVersion "2.0", "a/1.0/x.htm" becomes
                        // "a/2.0/x.htm".
                        string oldDoc = path.Split('/')[1];
                        string currentDoc = App.Local.HelpVersion;
                        path = path.Replace(oldDoc, currentDoc);
                        attr.Value = path;
                    }
                    catch
                    {
                        // who cares it's advisory at this point.
                    }
                }
            }

            // view the bookmarks
            foreach (var element in _bookmarksDoc.Descendants(BookmarkElement))
            {
                // check for valid bookmark
                var attr = element.Attribute(PathAttribute);
                // Elements without a path are skipped, and for a repeated path only the first
                // element becomes a Bookmark; the others stay in the XML.
                if ((attr != null) && (!_bookmarksMap.ContainsKey(attr.Value)))
                {
                    Bookmark bookmark = new Bookmark(element);
                    _bookmarksMap.Add(attr.Value, bookmark);
                    _bookmarks.Add(bookmark);
                }
            }
            // Runs during Init before any topic is built from the table of contents, so each note
            // path gets a new DisconnectedTopic in _topicMap.
            LoadNotes();
        }
        private void LoadNotes()
        {
            foreach (var element in _bookmarksDoc.Descendants(NoteElement))
            {
                var attrTitle = element.Attribute("title");
                // Notes without a title attribute are not loaded here; CheckForNote can still find
                // them when their topic is created.
                if (attrTitle != null)
                {
                    string title = attrTitle.Value;
                    var attr = element.Attribute(PathAttribute);
                    if (attr != null)
                    {
                        // create is true, so a path not yet in _topicMap gets a new
                        // DisconnectedTopic, which then takes the stored title.
                        Topic topic = GetTopicFromLocation(attr.Value, true);
                        topic.Title = title;
                        Note note = new Note(element, topic);
                        topic.Note = note;
                        _notes.Add(note);
                    }
                }
            }
        }
        internal void CheckForBookmark(string token, Topic topic)
        {
            // Only bookmarks loaded from the file are in the map.
            if (!_bookmarksMap.ContainsKey(token))
                return;
            var bookmark = _bookmarksMap[token];
            // The first topic linked to a bookmark stays its topic, but every later topic with
            // that path still points to the bookmark.
            if (bookmark.Topic == null)
                bookmark.Topic = topic;
            topic.Bookmark = bookmark;
        }

        internal Book CreateBook(XElement element)
        {
            Book book = new Book(element);
            var attr = element.Attribute("title");
            if (attr != null)
            {
                // Unlike topic titles, book titles are not trimmed or collapsed.
                book.Title = attr.Value;
            }
            return book;
        }

        internal IEnumerable<XElement> RootNodes
        {
            get
            {
                return _xmlDoc.Root.Elements();
            }
        }
        internal static string GetRootHelpPath()
        {
            return _this.HelpPath;
        }
        internal static string GetTopicPath(XElement node)
        {
            return _this.GetPath(node);
        }

        /// <summary>
        /// Returns empty for a non-topicref node or a missing path attribute, but null for an empty
        /// path or a file that is not under HelpPath, so callers can tell the cases apart.
        /// </summary>
        private string GetPath(XElement node)
        {
            if (node.Name != TopicPageTag)
                return string.Empty;
            var attr = node.Attribute(PathAttribute);
            if (attr == null)
                return string.Empty;
            string path = attr.Value;
            if (string.IsNullOrEmpty(path))
                return null;

            string fullPath = System.IO.Path.Combine(HelpPath, path);
            if (!File.Exists(fullPath))
                return null;
            // Combine with one argument returns fullPath unchanged.
            return System.IO.Path.Combine(fullPath);
        }
        internal Topic FindTopic(string helpContextID, ref string subTopic)
        {
            // Matches the id attribute exactly; only the first match is used.
            var nodes = _helpContextIDs.Root.Elements().Where(el => el.Attribute("id").Value == helpContextID);
            if (nodes.Count() == 0)
                return null;
            var idAttr = nodes.First().Attribute("url");
            if (idAttr == null)
                return null;
            string topicUrl = idAttr.Value;
            // A fragment moves into subTopic with its '#': "x/y.htm#sec" gives subTopic "#sec" and
            // url "x/y.htm". A '#' at index 0 is not split, and without a fragment subTopic keeps
            // the caller's value.
            int jmp = topicUrl.IndexOf('#');
            if (jmp > 0)
            {
                subTopic = topicUrl.Substring(jmp);
                topicUrl = topicUrl.Substring(0, jmp);
            }
            if ((MainWindow.ProHelpVersion != null) && (MainWindow.ProVersion != null))
            {
                var pdVer = MainWindow.ProHelpVersion.ToString();
                var appVer = MainWindow.ProVersion.ToString();
                // Each occurrence of the application version string in the url is replaced by the
                // help content version, so the url matches the keys of the loaded content.
                topicUrl = topicUrl.Replace(appVer, pdVer);
            }

            // Only topics already created from loaded nodes, or disconnected note topics, can be
            // found.
            if (_topicMap.ContainsKey(topicUrl))
                return _topicMap[topicUrl];

            return null;
        }

        /// <summary>
        /// With create true, a missing path gets a new DisconnectedTopic that is registered, so
        /// later lookups return the same object.
        /// </summary>
        internal Topic GetTopicFromLocation(string path, bool create = false)
        {
            if (_topicMap.ContainsKey(path))
                return _topicMap[path];
            if (create)
            {
                DisconnectedTopic topic = new DisconnectedTopic(path);
                _topicMap.Add(path, topic);
                return topic;
            }
            return null;
        }

        /// <summary>
        /// The Bookmarks/Notes file is located in \%localappdata%\Esri\ArcGISDesktopHelp.xml
        /// </summary>
        /// <returns></returns>
        private XDocument GetBookmarksDoc()
        {
            // Builds <local application data>\<vendor folder>\ArcGISDesktopHelp.xml; the directory
            // is not created here.
            _path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            _path = System.IO.Path.Combine(_path, "Esri");
            _path = System.IO.Path.Combine(_path, "ArcGISDesktopHelp.xml");
            if (!File.Exists(_path))
            {
                // A missing file starts an empty document with a "bookmarks" root.
                _bookmarksDoc = new XDocument(new XElement(("bookmarks")));
            }
            else
            {
                try
                {
                    // PreserveWhitespace keeps the file's formatting when it is saved again.
                    _bookmarksDoc = XDocument.Load(_path, LoadOptions.PreserveWhitespace);
                }
                catch
                {
                    // A load failure is swallowed and replaced by an empty document, which the
                    // next Save writes over the unreadable file.
                    _bookmarksDoc = new XDocument(new XElement(("bookmarks")));
                }
            }
            return _bookmarksDoc;
        }

        /// <summary>
        /// Save the notes file when the help document is closed
        /// </summary>
        internal static void Save()
        {
            _this.InternalSave();
        }
        private void InternalSave()
        {
            // Writes the whole document: all bookmark and note changes made since loading.
            _bookmarksDoc.Save(_path);
        }
        internal event EventHandler NotesChanged;
        internal event EventHandler BookmarksChanged;

        /// <summary>
        /// Add A note
        /// </summary>
        /// <param name="topic"></param>
        internal void AddNote(Topic topic)
        {
            // A note already backed by an element is not added twice. This depends on CreateTopic
            // having given the topic a Note, which happens only for topics with a path attribute.
            if (topic.Note.IsValid)
                return;
            InitializeNote(topic.Note);
            _notes.Add(topic.Note);
            OnNotesChanged(EventArgs.Empty);
        }

        internal void AddBookmark(Topic topic)
        {
            // There is no check for an existing bookmark on the topic, and the new bookmark is not
            // put into _bookmarksMap.
            var element = new XElement(BookmarkElement, new XAttribute(PathAttribute, topic.Token));
            element.Add(new XAttribute("title", topic.Title));
            _bookmarksDoc.Root.Add(element);
            Bookmark bookmark = new Bookmark(element, topic);
            topic.Bookmark = bookmark;
            _bookmarks.Add(topic.Bookmark);
            OnBookmarksChanged(EventArgs.Empty);
        }

        internal void MoveBookmark(Bookmark targetBookmark, Bookmark sourceBookmark)
        { 
            // The source is put at the target's old index, then its XML element is moved next to
            // the target to match: after it when it moved down the list, else before.
            var index = _bookmarks.IndexOf(sourceBookmark);
            var newIndex = _bookmarks.IndexOf(targetBookmark);
            _bookmarks.Remove(sourceBookmark);
            _bookmarks.Insert(newIndex, sourceBookmark);
            sourceBookmark.Element.Remove();
            if (index < newIndex)
            {
                targetBookmark.Element.AddAfterSelf(sourceBookmark.Element);
            }
            else
            {
                targetBookmark.Element.AddBeforeSelf(sourceBookmark.Element);
            }
        }
        internal void InitializeNote(Note bookmark)
        {
            // The note text goes into the "note" attribute, and the new element is appended at the
            // end of the root.
            var element = new XElement(NoteElement, new XAttribute(PathAttribute, bookmark.Topic.Token), new XAttribute("note", bookmark.Text));
            _bookmarksDoc.Root.Add(element);

            // We need to write out the title now so we can put it in the help file dialog
            if (bookmark.Topic is DisconnectedTopic)
                element.Add(new XAttribute("title", bookmark.Topic.Title));
            // Binds the note to its element, which is what makes the IsValid test in AddNote true
            // next time.
            bookmark.Initialize(element);
        }

        internal void DeleteNote(Topic topic)
        {
            if (topic.Note == null)
                return;
            // The note object stays on the topic as a cleared placeholder, so AddNote can
            // initialize it again later.
            if (topic.Note.Element != null)
                topic.Note.Element.Remove();
            topic.Note.Uninitialize();
            topic.Note.Text = string.Empty;
            _notes.Remove(topic.Note);
            OnNotesChanged(EventArgs.Empty);
        }

        internal void DeleteBookmark(Topic topic, bool fireNotification)
        {
            // Acts only when the bookmark was in the list, so repeated calls or topics without a
            // bookmark do nothing.
            if (_bookmarks.Remove(topic.Bookmark))
            {
                topic.Bookmark.Element.Remove();
                topic.Bookmark.Uninitialize();
                topic.Bookmark = null;
                // Callers that delete several bookmarks can pass false and raise a single refresh
                // themselves.
                if (fireNotification)
                    OnBookmarksChanged(EventArgs.Empty);
            }
        }

        #endregion
    }
}
