using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.Audio;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.JukeDoX.Reading;
using Cydevex.Voices;

namespace Cydevex.JukeDoX.Recording
{
    /// <summary>
    /// Makes the recorder for each record request, of exactly the pieces the reading reads for it.
    /// The names it makes for several files are the chapter's or the cell's, in the given folder,
    /// with the codec's extension.
    /// </summary>
    public class RecorderFactory
    {
        private readonly ReadingController reader;
        private readonly VoiceControl voices;
        private readonly VoiceSetting setting;
        private readonly VoiceEncoder encoder;
        private readonly RecordingSetting recordSetting;
        private readonly ReadingSetting readingSetting;

        public RecorderFactory(ReadingController reader, VoiceControl voices, SettingManager settings, VoiceEncoder encoder)
        {
            this.reader = reader;
            this.voices = voices;
            this.encoder = encoder;
            setting = settings.VoiceSetting;
            recordSetting = settings.RecordSetting;
            readingSetting = settings.ReadingSetting;
        }

        /// <summary>
        /// One text, a selection, from the caret, the selected cells, from the selected cell:
        /// one file.
        /// </summary>
        public IRecorder Text(Func<List<ReadingPiece>> pieces, string path)
        {
            return New(() => new[] { new RecordingFile(path, false, new[] { pieces() }) });
        }

        /// <summary>
        /// The chapters in one file, the silence after each.
        /// </summary>
        public IRecorder Chapters(IEnumerable<IChapter> chapters, string path)
        {
            return New(() => new[] { new RecordingFile(path, false, chapters.Select(reader.GetPieces).ToList()) });
        }

        /// <summary>
        /// One file per chapter in the folder, named by its place and its name ("01_名前.wav").
        /// </summary>
        public IRecorder Split(IList<IChapter> chapters, string folder)
        {
            return New(() => chapters.Select((c, i) => new RecordingFile(NewPath(folder, $"{i + 1:D2}_{c.Name}"), true, new[] { reader.GetPieces(c) })).ToList());
        }

        /// <summary>
        /// One file per cell of the table, in ReadingSetting.TableReadmode's order.
        /// </summary>
        public IRecorder PerCell(ITable table, string folder)
        {
            var cells = readingSetting.TableReadmode == XlsxReadmode.ColumnFirst ? table.GetCellsColumnFirst() : table.GetCellsRowFirst();
            return PerCell(table, cells, folder);
        }

        /// <summary>
        /// One file per cell, named by its chapter and its place ("表_B3.wav"); empty cells give none.
        /// </summary>
        public IRecorder PerCell(IChapter table, IEnumerable<DocumentTableCell> cells, string folder)
        {
            return New(() => cells.Select(c => new RecordingFile(NewPath(folder, $"{table.Name}_{Column(c.ColumnIndex)}{c.RowIndex + 1}"), true, new[] { reader.GetPieces(table, new[] { c }) })).ToList());
        }

        /// <summary>
        /// The name with what a file name cannot hold turned to '_'.
        /// </summary>
        public static string FileName(string name)
        {
            var bad = Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|").ToArray();
            return new string((name ?? "").Trim().Select(ch => bad.Contains(ch) ? '_' : ch).ToArray());
        }

        private string NewPath(string folder, string name)
        {
            return Path.Combine(folder, FileName(name) + encoder.Setting.Codec.GetExtension());
        }

        /// <summary>
        /// 0 is A, 25 Z, 26 AA.
        /// </summary>
        private static string Column(int index)
        {
            return (index >= 26 ? Column(index / 26 - 1) : "") + (char)('A' + index % 26);
        }

        private IRecorder New(Func<IList<RecordingFile>> parse)
        {
            return new Recorder(voices, setting, encoder, recordSetting, parse);
        }
    }
}
