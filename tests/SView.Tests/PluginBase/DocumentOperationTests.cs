using System;
using System.IO;
using System.Linq;
using MIROVIA.SView.PluginBase;
using Xunit;

namespace SView.Tests.PluginBase
{
    /// <summary>
    /// The recent, inserted and replaced documents that DocumentOperation keeps in its JSON file
    /// (PluginManager's recent-document calls forward to it). PluginManager itself does not load
    /// under Mono: its LayoutManager holds an SViewControl (a WPF control).
    /// </summary>
    public class DocumentOperationTests : IDisposable
    {
        // The file lies under the user's documents folder; whatever is there is put back afterwards.
        private readonly string _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            @"TalraTo\SView Designer\RecentDocument\") + "RecentDocument.json";
        private readonly string _saved;

        public DocumentOperationTests()
        {
            if (File.Exists(_path))
            {
                _saved = File.ReadAllText(_path);
                File.Delete(_path);
            }
        }

        public void Dispose()
        {
            if (_saved != null)
                File.WriteAllText(_path, _saved);
            else if (File.Exists(_path))
                File.Delete(_path);
        }

        [Fact]
        public void OpenedDocuments_AreSavedNewestFirst_KeepTen_AndAReopenedOneMovesToTheFront()
        {
            DocumentOperation operation = new DocumentOperation();
            RecentDocuments shown = new RecentDocuments();
            foreach (string path in Enumerable.Range(1, 12).Select(i => "/m/" + i + ".svlx").Concat(new[] { "/m/5.svlx" }))
            {
                RecentDocuments next = new RecentDocuments();
                operation.AddRecentDocument(shown, next, path);
                shown = next;
            }

            RecentDocuments read = new RecentDocuments();
            new DocumentOperation().GetRecentDocument(read);

            Assert.Equal(new[] { 5, 12, 11, 10, 9, 8, 7, 6, 4, 3 }.Select(i => "/m/" + i + ".svlx"),
                read.GalleryItemDataCollection.Select(d => d.Label));
            Assert.Equal(Enumerable.Range(1, 10), read.GalleryItemDataCollection.Select(d => d.Index));
        }

        [Fact]
        public void ARecentDocumentsCommand_OpensItsPathThroughTheOpenEvent()
        {
            DocumentOperation operation = new DocumentOperation();
            operation.AddRecentDocument(null, new RecentDocuments(), "/m/a.svlx");
            string opened = null;
            RecentDocuments read = new RecentDocuments();
            operation.GetRecentDocument(read);
            operation.SetOpenEvent(path => opened = path);

            read.GalleryItemDataCollection[0].Command.Execute(read.GalleryItemDataCollection[0].Label);

            Assert.Equal("/m/a.svlx", opened);
        }

        [Fact]
        public void InsertedAndReplacedPaths_AreReadBackFromTheFile()
        {
            DocumentOperation operation = new DocumentOperation();
            operation.SetInsertedDocument("/m/inserted.svlx");
            operation.SetReplacedDocument("/m/replaced.svlx");

            DocumentOperation later = new DocumentOperation();
            later.GetRecentDocument(new RecentDocuments());

            Assert.Equal("/m/inserted.svlx", later.GetInsertedDocument());
            Assert.Equal("/m/replaced.svlx", later.GetReplacedDocument());
        }
    }
}
