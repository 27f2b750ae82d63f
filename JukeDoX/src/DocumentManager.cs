using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The files the user works on (FileList) and, for each one opened, its document, read
    /// through Cydevex.JukeDoX.Documents's DocumentFactory with the program's ReaderSetting; the current file, document,
    /// chapter and text, each change raised as PropertyChanged with the property's name.
    /// </summary>
    public class DocumentManager : INotifyPropertyChanged
    {
        private readonly DocumentFactory factory;
        private readonly Dictionary<FileListItem, IDocument> documents = new Dictionary<FileListItem, IDocument>();

        public DocumentManager(ReaderSetting setting)
        {
            factory = new DocumentFactory { ReaderSetting = setting };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A file that could not be read (its exception, or a NotSupportedException for a type no
        /// reader takes); it is left out of the list.
        /// </summary>
        public event EventHandler<LoadDataFailedEventArgs> LoadDataFailed;

        public FileList.FileList FileList { get; } = new FileList.FileList();

        public FileListItem CurrentItem { get; private set; }

        public IDocument CurrentDocument { get; private set; }

        public IChapter CurrentChapter { get; private set; }

        /// <summary>The text of the current chapter being worked on (read), or null.</summary>
        public DocumentText CurrentText { get; private set; }

        /// <summary>
        /// The file's document, read on the first call and kept. A failed read keeps nothing and
        /// gives its exception (or neither, for a type no reader takes).
        /// </summary>
        public DocumentReadResult Open(FileListItem item)
        {
            if (documents.TryGetValue(item, out var doc))
                return new DocumentReadResult(doc);
            var r = factory.GetDocument(item.FilePath);
            if (r.HasValue)
                documents[item] = r.Document;
            return r;
        }

        /// <summary>
        /// The document opened for the file, or null.
        /// </summary>
        public IDocument GetDocument(FileListItem item)
        {
            documents.TryGetValue(item, out var doc);
            return doc;
        }

        /// <summary>
        /// The listed files whose opened document holds edits not yet saved.
        /// </summary>
        public IEnumerable<FileListItem> GetModifiedItems()
        {
            return FileList.Where(i => documents.TryGetValue(i, out var d) && d.IsModified()).ToList();
        }

        /// <summary>
        /// Reads each file and adds those read to the list (a listed one is not read again); each
        /// that fails is reported. The first of them becomes the current file. Returns the items.
        /// </summary>
        public IList<FileListItem> AddFiles(IEnumerable<string> paths)
        {
            var added = new List<FileListItem>();
            foreach (var path in paths)
            {
                var item = FileList.Get(path) ?? new FileListItem(path);
                var r = Open(item);
                if (!r.HasValue)
                {
                    LoadDataFailed?.Invoke(this, new LoadDataFailedEventArgs(item, r.Exception ?? new NotSupportedException(path)));
                    continue;
                }
                FileList.Add(item);
                added.Add(item);
            }
            if (added.Any())
                SetCurrent(added[0]);
            return added;
        }

        /// <summary>The documents of a folder (its own files, those of a type that is read), by name.</summary>
        public IList<FileListItem> AddFolder(string folder)
        {
            return AddFiles(Directory.GetFiles(folder).Where(DocumentTypes.IsLoadType).OrderBy(p => p, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>The files of a playlist; the one chosen when it was saved becomes current.</summary>
        public IList<FileListItem> AddPlaylist(string path)
        {
            var reader = new FileListReader(path);
            var added = AddFiles(reader.GetItems().Select(i => i.FilePath));
            var last = reader.GetLastItem() == null ? null : FileList.Get(reader.GetLastItem().FilePath);
            if (last != null)
                SetCurrent(last);
            return added;
        }

        /// <summary>Saves the list as a playlist with the current file's index.</summary>
        public void SavePlaylist(string path)
        {
            FileList.Save(path, CurrentItem == null ? -1 : FileList.IndexOf(CurrentItem));
        }

        /// <summary>
        /// Makes the file the current one, its document current and its first chapter chosen;
        /// null clears them. A file that cannot be read is reported and changes nothing.
        /// </summary>
        public bool SetCurrent(FileListItem item)
        {
            if (item == CurrentItem)
                return true;
            IDocument doc = null;
            if (item != null)
            {
                var r = Open(item);
                if (!r.HasValue)
                {
                    LoadDataFailed?.Invoke(this, new LoadDataFailedEventArgs(item, r.Exception ?? new NotSupportedException(item.FilePath)));
                    return false;
                }
                doc = r.Document;
            }
            CurrentItem = item;
            Raise(nameof(CurrentItem));
            CurrentDocument = doc;
            Raise(nameof(CurrentDocument));
            SetChapter(doc?.Chapters.FirstOrDefault());
            return true;
        }

        /// <summary>Chooses a chapter of the current document; the current text is cleared.</summary>
        public void SetChapter(IChapter chapter)
        {
            if (chapter == CurrentChapter)
                return;
            CurrentChapter = chapter;
            Raise(nameof(CurrentChapter));
            SetText(null);
        }

        /// <summary>Chooses the text of the current chapter being worked on (read).</summary>
        public void SetText(DocumentText text)
        {
            if (text == CurrentText)
                return;
            CurrentText = text;
            Raise(nameof(CurrentText));
        }

        /// <summary>
        /// Takes the files off the list and forgets their documents; when the current one goes,
        /// the file now at its place (or the last) becomes current.
        /// </summary>
        public void Remove(IEnumerable<FileListItem> items)
        {
            var index = CurrentItem == null ? -1 : FileList.IndexOf(CurrentItem);
            var removeCurrent = false;
            foreach (var item in items.ToList())
            {
                removeCurrent |= item == CurrentItem;
                FileList.Remove(item);
                documents.Remove(item);
            }
            if (removeCurrent)
                SetCurrent(FileList.Count == 0 ? null : FileList[Math.Min(index, FileList.Count - 1)]);
        }

        /// <summary>
        /// Writes the file's document (as .docx or .txt, by the path's extension). Then the saved
        /// file is listed after it (or is it, saved in place), read afresh from what was written,
        /// and made current; the file saved from is read again from its own file when next chosen.
        /// </summary>
        public bool Save(FileListItem item, string path)
        {
            if (!new DocumentWriter().Save(path, GetDocument(item)))
                return false;
            var saved = FileList.Get(path);
            documents.Remove(item);
            if (saved != null)
                documents.Remove(saved);
            if (item == CurrentItem)
                SetCurrent(null);
            if (saved == null)
            {
                saved = new FileListItem(path);
                FileList.Insert(FileList.IndexOf(item) + 1, saved);
            }
            return SetCurrent(saved);
        }

        private void Raise([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
