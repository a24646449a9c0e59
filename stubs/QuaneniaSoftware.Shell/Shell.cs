// Stand-in for the shell library (QuaneniaSoftware.Shell): the program browses folders through the
// desktop shell's objects; here a shell object is a file or folder of the file system, and a shortcut
// (.lnk file, or a symbolic link) is resolved from the file itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Grids;

namespace QuaneniaSoftware.Shell
{
	/// <summary>A file or folder as the shell shows it.</summary>
	public interface IShellObject : IDisposable
	{
		string Name { get; }

		string ParsingName { get; }

		string RelativeParsingName { get; }

		string FileSystemPath { get; }

		bool IsFolder { get; }

		bool IsLink { get; }

		bool IsVirtual { get; }

		IEnumerable<IShellObject> Children { get; }

		ShellObjectKind Kind { get; }

		SpecialFolderKind SpecialFolderKind { get; }

		/// <summary>The shell's icons; the stand-in has none (null), and callers fall back to their own images.</summary>
		ImageSource LargeIcon { get; }

		ImageSource MediumIcon { get; }

		ImageSource SmallIcon { get; }

		/// <summary>Raised while watching, when an object is added to or removed from the folder.</summary>
		event EventHandler<ShellObjectChangedEventArgs> Changed;

		void StartWatching();

		void StopWatching();

		/// <summary>Drops what is known of the children; the next read of Children lists them again.</summary>
		void RefreshChildren();
	}

	/// <summary>Creates shell objects from their parsing names (file system paths).</summary>
	public sealed class WindowsShellService : IDisposable
	{
		/// <summary>Throws FileNotFoundException when nothing stands at the path.</summary>
		public IShellObject CreateObjectForParsingName(string parsingName)
		{
			if (string.IsNullOrEmpty(parsingName))
				throw new ArgumentNullException(nameof(parsingName));
			string path = Path.GetFullPath(parsingName);
			if (!Directory.Exists(path) && !File.Exists(path))
				throw new FileNotFoundException("No file or folder at " + parsingName, parsingName);
			return new FileSystemShellObject(path);
		}

		/// <summary>
		/// A special folder: Computer lists the desktop and the drives, the users' libraries list the
		/// user's own folders, the network folder lists nothing; the others are the folders of the
		/// file system that Environment names.
		/// </summary>
		public IShellObject CreateSpecialFolder(SpecialFolderKind kind)
		{
			switch (kind)
			{
				case SpecialFolderKind.Computer:
					return new VirtualShellObject("Computer", kind, () =>
						new[] { CreateSpecialFolder(SpecialFolderKind.Desktop) }.Where(o => o != null)
						.Concat(DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => (IShellObject)new FileSystemShellObject(d.RootDirectory.FullName))));
				case SpecialFolderKind.UsersLibraries:
				case SpecialFolderKind.UserLibraries:
					return new VirtualShellObject("Libraries", kind, () =>
						new[] { Environment.SpecialFolder.MyDocuments, Environment.SpecialFolder.MyMusic, Environment.SpecialFolder.MyPictures, Environment.SpecialFolder.MyVideos }
						.Select(Environment.GetFolderPath).Where(p => !string.IsNullOrEmpty(p) && Directory.Exists(p)).Distinct()
						.Select(p => (IShellObject)new FileSystemShellObject(p, ShellObjectKind.Library, SpecialFolderKind.Other)));
				case SpecialFolderKind.NetworkFolder:
					return new VirtualShellObject("Network", kind, Array.Empty<IShellObject>);
			}
			string path = FileSystemShellObject.PathOf(kind);
			return string.IsNullOrEmpty(path) || !Directory.Exists(path) ? null : new FileSystemShellObject(path);
		}

		public void Dispose()
		{
		}
	}

	internal sealed class FileSystemShellObject : IShellObject
	{
		private readonly string _path;
		private readonly ShellObjectKind? _kind;
		private readonly SpecialFolderKind? _specialFolderKind;
		private FileSystemWatcher _watcher;

		internal FileSystemShellObject(string path)
		{
			_path = Path.TrimEndingDirectorySeparator(path);
		}

		internal FileSystemShellObject(string path, ShellObjectKind kind, SpecialFolderKind specialFolderKind) : this(path)
		{
			_kind = kind;
			_specialFolderKind = specialFolderKind;
		}

		/// <summary>The file system folder of a special folder kind; empty for a kind that has none.</summary>
		internal static string PathOf(SpecialFolderKind kind)
		{
			switch (kind)
			{
				case SpecialFolderKind.Desktop:
					return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
				case SpecialFolderKind.Recent:
					return Environment.GetFolderPath(Environment.SpecialFolder.Recent);
				default:
					return string.Empty;
			}
		}

		public ShellObjectKind Kind => _kind ?? (IsLink ? ShellObjectKind.Link : Directory.Exists(_path) ? ShellObjectKind.Folder : ShellObjectKind.File);

		public SpecialFolderKind SpecialFolderKind
		{
			get
			{
				if (_specialFolderKind.HasValue)
					return _specialFolderKind.Value;
				foreach (var kind in new[] { SpecialFolderKind.Desktop, SpecialFolderKind.Recent })
				{
					string path = PathOf(kind);
					if (!string.IsNullOrEmpty(path) && string.Equals(Path.TrimEndingDirectorySeparator(path), _path, StringComparison.OrdinalIgnoreCase))
						return kind;
				}
				return SpecialFolderKind.None;
			}
		}

		public ImageSource LargeIcon => null;

		public ImageSource MediumIcon => null;

		public ImageSource SmallIcon => null;

		public event EventHandler<ShellObjectChangedEventArgs> Changed;

		/// <summary>Watches the folder's entries (not its subfolders); a file or a missing folder is not watched.</summary>
		public void StartWatching()
		{
			if (_watcher != null || !Directory.Exists(_path))
				return;
			_watcher = new FileSystemWatcher(_path) { IncludeSubdirectories = false };
			_watcher.Created += (s, e) => Changed?.Invoke(this, new ShellObjectChangedEventArgs(ShellObjectChangeKind.ObjectAdded, new FileSystemShellObject(e.FullPath)));
			_watcher.Deleted += (s, e) => Changed?.Invoke(this, new ShellObjectChangedEventArgs(ShellObjectChangeKind.ObjectRemoved, new FileSystemShellObject(e.FullPath)));
			_watcher.EnableRaisingEvents = true;
		}

		public void StopWatching()
		{
			_watcher?.Dispose();
			_watcher = null;
		}

		public void RefreshChildren()
		{
		}

		public string ParsingName => _path;

		public string RelativeParsingName => Path.GetFileName(_path);

		public string FileSystemPath => _path;

		public bool IsVirtual => false;

		public bool IsLink => ShortcutResolver.IsShortcut(_path);

		/// <summary>The file name; a shortcut's .lnk extension is not shown.</summary>
		public string Name
		{
			get
			{
				string name = Path.GetFileName(_path);
				if (string.IsNullOrEmpty(name))
					return _path;
				return _path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) ? Path.GetFileNameWithoutExtension(name) : name;
			}
		}

		/// <summary>A folder, or a shortcut whose target is a folder.</summary>
		public bool IsFolder => Directory.Exists(IsLink ? ShortcutResolver.GetPath(_path) ?? string.Empty : _path);

		public IEnumerable<IShellObject> Children
		{
			get
			{
				string folder = IsLink ? ShortcutResolver.GetPath(_path) : _path;
				if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
					return Array.Empty<IShellObject>();
				return Directory.EnumerateFileSystemEntries(folder).OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
					.Select(p => (IShellObject)new FileSystemShellObject(p)).ToList();
			}
		}

		public override bool Equals(object obj) => obj is FileSystemShellObject other && string.Equals(other._path, _path, StringComparison.Ordinal);

		public override int GetHashCode() => _path.GetHashCode();

		public void Dispose()
		{
			StopWatching();
		}
	}

	/// <summary>A shell folder that stands on no folder of the file system (Computer, the libraries, the network).</summary>
	internal sealed class VirtualShellObject : IShellObject
	{
		private readonly Func<IEnumerable<IShellObject>> _children;

		internal VirtualShellObject(string name, SpecialFolderKind specialFolderKind, Func<IEnumerable<IShellObject>> children)
		{
			Name = name;
			SpecialFolderKind = specialFolderKind;
			_children = children;
		}

		public string Name { get; }

		public string ParsingName => "::" + SpecialFolderKind;

		public string RelativeParsingName => ParsingName;

		public string FileSystemPath => string.Empty;

		public bool IsFolder => true;

		public bool IsLink => false;

		public bool IsVirtual => true;

		public IEnumerable<IShellObject> Children => _children().ToList();

		public ShellObjectKind Kind => ShellObjectKind.Folder;

		public SpecialFolderKind SpecialFolderKind { get; }

		public ImageSource LargeIcon => null;

		public ImageSource MediumIcon => null;

		public ImageSource SmallIcon => null;

		public event EventHandler<ShellObjectChangedEventArgs> Changed { add { } remove { } }

		public void StartWatching()
		{
		}

		public void StopWatching()
		{
		}

		public void RefreshChildren()
		{
		}

		public void Dispose()
		{
		}
	}

	public enum ShellObjectKind
	{
		File,
		Folder,
		Library,
		Link,
	}

	public enum SpecialFolderKind
	{
		None,
		Other,
		Computer,
		Desktop,
		UsersLibraries,
		UserLibraries,
		Recent,
		ChangeExisting,
		NetworkFolder,
	}

	public enum ShellObjectChangeKind
	{
		ObjectAdded,
		ObjectRemoved,
	}

	public class ShellObjectChangedEventArgs : EventArgs
	{
		public ShellObjectChangedEventArgs(ShellObjectChangeKind kind, IShellObject childShellObject)
		{
			Kind = kind;
			ChildShellObject = childShellObject;
		}

		public ShellObjectChangeKind Kind { get; }

		public IShellObject ChildShellObject { get; }
	}

	/// <summary>Sorts a folder's children as the shell lists them: folders first, then by name.</summary>
	public sealed class ShellObjectSortComparer : IComparer<IShellObject>, IDisposable
	{
		private readonly ColumnSortDirection _direction;

		public ShellObjectSortComparer(IShellObject parent, string column, ColumnSortDirection direction)
		{
			_direction = direction;
		}

		public int Compare(IShellObject x, IShellObject y)
		{
			int result = (y?.IsFolder ?? false).CompareTo(x?.IsFolder ?? false);
			if (result == 0)
				result = StringComparer.CurrentCultureIgnoreCase.Compare(x?.Name, y?.Name);
			return _direction == ColumnSortDirection.Descending ? -result : result;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>Resolves shortcuts to the path they point at.</summary>
	public static class ShortcutResolver
	{
		internal static bool IsShortcut(string path)
		{
			if (string.IsNullOrEmpty(path))
				return false;
			if (path.EndsWith(".lnk", StringComparison.OrdinalIgnoreCase) && File.Exists(path))
				return true;
			try
			{
				return new FileInfo(path).LinkTarget != null;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// The target of a shortcut (a .lnk file or a symbolic link); any other path is returned as
		/// it is. Null when a shortcut's target can't be read from it.
		/// </summary>
		public static string GetPath(string path)
		{
			if (!IsShortcut(path))
				return path;
			FileSystemInfo target = new FileInfo(path).ResolveLinkTarget(returnFinalTarget: true);
			if (target != null)
				return target.FullName;
			try
			{
				return ReadLinkTarget(File.ReadAllBytes(path));
			}
			catch (IOException)
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the target from a shell link file: the header, an optional item id list, then the
		/// link info with the local base path (or the network share name) and the common path suffix.
		/// </summary>
		private static string ReadLinkTarget(byte[] data)
		{
			const int HeaderSize = 0x4C;
			if (data.Length < HeaderSize || BitConverter.ToInt32(data, 0) != HeaderSize)
				return null;
			int flags = BitConverter.ToInt32(data, 0x14);
			int offset = HeaderSize;
			if ((flags & 0x1) != 0)
				offset += 2 + BitConverter.ToUInt16(data, offset);
			if ((flags & 0x2) == 0 || offset + 28 > data.Length)
				return null;
			int infoFlags = BitConverter.ToInt32(data, offset + 8);
			string basePath;
			if ((infoFlags & 0x1) != 0)
			{
				basePath = ReadAnsi(data, offset + BitConverter.ToInt32(data, offset + 16));
			}
			else if ((infoFlags & 0x2) != 0)
			{
				int network = offset + BitConverter.ToInt32(data, offset + 20);
				basePath = ReadAnsi(data, network + BitConverter.ToInt32(data, network + 8));
			}
			else
			{
				return null;
			}
			string suffix = ReadAnsi(data, offset + BitConverter.ToInt32(data, offset + 24));
			if (suffix.Length > 0 && !basePath.EndsWith("\\"))
				basePath += "\\";
			return basePath + suffix;
		}

		private static string ReadAnsi(byte[] data, int start)
		{
			int end = start;
			while (end < data.Length && data[end] != 0)
				end++;
			return Encoding.Latin1.GetString(data, start, end - start);
		}
	}
}
