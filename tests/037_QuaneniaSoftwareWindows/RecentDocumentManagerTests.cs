/*
 * Tests RecentDocumentManager, whose FilteredDocuments view puts pinned entries first, then the
 * rest from newest to oldest, capped by MaxDocumentCount. The cases cover a Serialize and
 * Deserialize round trip, the ordering and the cap, moving a reopened document to the top, and
 * rejecting text that is not a recent documents list.
 */
using System;
using System.Linq;
using QuaneniaSoftware.Windows.DocumentManagement;
using Xunit;

namespace Tests.QuaneniaSoftwareWindows
{
  public class RecentDocumentManagerTests
  {
    /// <summary>
    /// Name is the file name without its extension, and the last opened time is daysAgo days before
    /// now, so a smaller number makes a newer entry.
    /// </summary>
    private static DocumentReference Document(string path, int daysAgo, bool pinned = false) =>
      new DocumentReference(new Uri(path)) { Name = System.IO.Path.GetFileNameWithoutExtension(path), LastOpenedDateTime = DateTime.Now.AddDays(-daysAgo), IsPinnedRecentDocument = pinned };

    // The recent projects list as the core's backstage keeps it: saved at close, read back at start.
    [Fact]
    public void Documents_SurviveSerializeAndDeserialize()
    {
      var manager = new RecentDocumentManager { MaxDocumentCount = 15 };
      manager.Documents.Add(Document("file:///C:/Projects/Alpha.aprx", 2));
      manager.Documents.Add(Document("file:///C:/Projects/Beta.aprx", 1, pinned: true));

      var restored = new RecentDocumentManager();
      restored.Deserialize(manager.Serialize());

      // Beta is both pinned and newer (one day against two), so this order checks that the round
      // trip keeps the entries, not which ordering rule wins.
      Assert.Equal(new[] { "Beta", "Alpha" }, restored.FilteredDocuments.Select(d => d.Name));
      var beta = restored.Documents.Single(d => d.Name == "Beta");
      Assert.True(beta.IsPinnedRecentDocument);
      Assert.Equal(new Uri("file:///C:/Projects/Beta.aprx"), beta.Location);
    }

    [Fact]
    public void FilteredDocuments_PinnedFirstThenMostRecent_UpToTheMaximum()
    {
      var manager = new RecentDocumentManager { MaxDocumentCount = 3 };
      manager.Documents.Add(Document("file:///C:/a.aprx", 5));
      manager.Documents.Add(Document("file:///C:/b.aprx", 1));
      manager.Documents.Add(Document("file:///C:/c.aprx", 9, pinned: true));
      manager.Documents.Add(Document("file:///C:/d.aprx", 3));

      // With a cap of 3: c is pinned and comes first although it is the oldest (nine days), then b
      // (one day) and d (three days). a (five days) is the oldest unpinned entry and is dropped.
      Assert.Equal(new[] { "c", "b", "d" }, manager.FilteredDocuments.Select(d => d.Name));

      // Pinned documents are shown even past the maximum.
      manager.MaxDocumentCount = 0;
      Assert.Equal(new[] { "c" }, manager.FilteredDocuments.Select(d => d.Name));
    }

    [Fact]
    public void NotifyDocumentOpened_MovesTheDocumentToTheTop_AndIgnoresUnknownOnes()
    {
      var manager = new RecentDocumentManager();
      manager.Documents.Add(Document("file:///C:/a.aprx", 1));
      manager.Documents.Add(Document("file:///C:/b.aprx", 4));

      // b, opened four days ago, moves ahead of a (one day). The unknown location adds no entry,
      // as the count of 2 shows.
      manager.NotifyDocumentOpened(new Uri("file:///C:/b.aprx"));
      manager.NotifyDocumentOpened(new Uri("file:///C:/unknown.aprx"));

      Assert.Equal(new[] { "b", "a" }, manager.FilteredDocuments.Select(d => d.Name));
      Assert.Equal(2, manager.Documents.Count);
    }

    /// <summary>
    /// The cases are text that is not XML, a root element other than RecentDocuments, and a
    /// Location that is not an absolute URI.
    /// </summary>
    [Theory]
    [InlineData("not xml")]
    [InlineData("<Other><Document Location=\"file:///C:/a.aprx\" /></Other>")]
    [InlineData("<RecentDocuments><Document Location=\"relative/path\" /></RecentDocuments>")]
    public void Deserialize_TextThatIsNotAList_AddsNothing(string text)
    {
      var manager = new RecentDocumentManager();
      manager.Deserialize(text);
      Assert.Empty(manager.Documents);
    }
  }
}
