using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.Audio;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Playback;
using Cydevex.Voices;
using Cydevex.Voices.Reading;
using NAudio.Wave;
using Serilog;

namespace Cydevex.JukeDoX.Reading
{
    public enum ReadingState
    {
        Stopped,
        Playing,
        Paused,
    }

    /// <summary>
    /// One piece in the reading order, with the chapter and the text it was cut from.
    /// </summary>
    public class ReadingPiece : EventArgs
    {
        public ReadingPiece(IChapter chapter, DocumentText text, ReadingInfo info)
        {
            Chapter = chapter;
            Text = text;
            Info = info;
        }

        public IChapter Chapter { get; }

        public DocumentText Text { get; }

        public ReadingInfo Info { get; }

        /// <summary>
        /// Where Info.OriginalText starts in Text.Text: what SetHighlight takes.
        /// </summary>
        public int Offset
        {
            get { return Info.Offset; }
        }
    }

    /// <summary>
    /// Reads a queue of pieces aloud through one VoicePlayer, the end of each piece starting the
    /// next. Highlight tells which piece is being read; Ended, that the reading is over (at its
    /// end or stopped), so the highlight is cleared.
    /// </summary>
    public class ReadingController : IDisposable
    {
        private readonly object sync = new object();
        private readonly VoiceControl voices;
        private readonly VoiceSetting setting;
        private readonly ReadingSetting readingSetting;
        private readonly VoicePlayer player;
        private List<ReadingPiece> queue = new List<ReadingPiece>();
        private int index;

        public ReadingController(VoiceControl voices, VoiceSetting setting, ReadingSetting readingSetting, TagList tags, VoicePlayer player)
        {
            this.voices = voices;
            this.setting = setting;
            this.readingSetting = readingSetting;
            this.player = player;
            Splitter = new ReadingSplitter(tags, voices);
            player.AudioEnded += Player_AudioEnded;
        }

        public event EventHandler<ReadingPiece> Highlight;

        public event EventHandler Ended;

        public ReadingSplitter Splitter { get; }

        public ReadingState State { get; private set; }

        /// <summary>
        /// The piece being read, or null.
        /// </summary>
        public ReadingPiece Current
        {
            get
            {
                lock (sync)
                {
                    return State == ReadingState.Stopped ? null : queue[index];
                }
            }
        }

        #region What is read
        /// <summary>
        /// Every chapter of the document, in order.
        /// </summary>
        public List<ReadingPiece> GetPieces(IDocument d)
        {
            return d.Chapters.SelectMany(GetPieces).ToList();
        }

        /// <summary>
        /// A text block's heading, then its text; a table's cells in ReadingSetting.TableReadmode's order.
        /// </summary>
        public List<ReadingPiece> GetPieces(IChapter c)
        {
            if (c is ITextBlock b)
            {
                return GetPieces(c, new[] { b.Heading, b.Texts });
            }
            if (c is ITable t)
            {
                var cells = readingSetting.TableReadmode == XlsxReadmode.ColumnFirst ? t.GetCellsColumnFirst() : t.GetCellsRowFirst();
                return GetPieces(c, cells);
            }
            return new List<ReadingPiece>();
        }

        public List<ReadingPiece> GetPieces(IChapter c, IEnumerable<DocumentText> texts)
        {
            return texts.SelectMany(t => GetPieces(c, t, 0, t.Text?.Length ?? 0)).ToList();
        }

        /// <summary>
        /// The pieces of t.Text[start, start + length).
        /// </summary>
        public List<ReadingPiece> GetPieces(IChapter c, DocumentText t, int start, int length)
        {
            return Splitter.Split(t.Text, start, length, setting).Select(i => new ReadingPiece(c, t, i)).ToList();
        }

        /// <summary>
        /// The selected part of the text.
        /// </summary>
        public List<ReadingPiece> GetPieces(TextSelection s)
        {
            return GetPieces(s.Chapter, s.Text, s.Start, s.Length);
        }

        /// <summary>
        /// From the caret to the end of its text, then the texts of the chapter after it.
        /// </summary>
        public List<ReadingPiece> GetPiecesFrom(TextSelection s)
        {
            var pieces = GetPieces(s.Chapter, s.Text, s.Start, (s.Text.Text?.Length ?? 0) - s.Start);
            if (s.Chapter is ITextBlock b && s.Text == b.Heading)
            {
                pieces.AddRange(GetPieces(s.Chapter, new[] { b.Texts }));
            }
            return pieces;
        }

        /// <summary>
        /// The selected cells in the selection's order.
        /// </summary>
        public List<ReadingPiece> GetPieces(TableSelection s)
        {
            return GetPieces(s.Table, s.GetCells());
        }

        /// <summary>
        /// The table's cells from the selected one on, in the selection's order.
        /// </summary>
        public List<ReadingPiece> GetPiecesFrom(TableSelection s)
        {
            return GetPieces(s.Table, s.GetCellsFrom());
        }
        #endregion

        #region Requests
        public void Play(IDocument d)
        {
            Play(GetPieces(d));
        }

        public void Play(IChapter c)
        {
            Play(GetPieces(c));
        }

        /// <summary>
        /// One text (a paragraph, a heading or a cell) of chapter c.
        /// </summary>
        public void Play(IChapter c, DocumentText t)
        {
            Play(GetPieces(c, new[] { t }));
        }

        public void Play(TextSelection s)
        {
            Play(GetPieces(s));
        }

        public void PlayFrom(TextSelection s)
        {
            Play(GetPiecesFrom(s));
        }

        public void Play(TableSelection s)
        {
            Play(GetPieces(s));
        }

        public void PlayFrom(TableSelection s)
        {
            Play(GetPiecesFrom(s));
        }

        /// <summary>
        /// Stops what is read and reads the pieces; with none it does nothing.
        /// </summary>
        public void Play(IEnumerable<ReadingPiece> pieces)
        {
            lock (sync)
            {
                if (State != ReadingState.Stopped)
                {
                    player.Stop();
                    Finish();
                }
                queue = pieces.ToList();
                PlayAt(0);
            }
        }

        public void Pause()
        {
            lock (sync)
            {
                if (State == ReadingState.Playing)
                {
                    player.Pause();
                    State = ReadingState.Paused;
                }
            }
        }

        public void Resume()
        {
            lock (sync)
            {
                if (State == ReadingState.Paused)
                {
                    player.Unpause();
                    State = ReadingState.Playing;
                }
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                if (State != ReadingState.Stopped)
                {
                    player.Stop();
                    Finish();
                }
            }
        }

        /// <summary>
        /// Reads on from the next piece; past the last one the reading ends.
        /// </summary>
        public void Next()
        {
            lock (sync)
            {
                if (State != ReadingState.Stopped)
                {
                    player.Stop();
                    PlayAt(index + 1);
                }
            }
        }

        /// <summary>
        /// Reads on from the piece before (the first one again at the start).
        /// </summary>
        public void Previous()
        {
            lock (sync)
            {
                if (State != ReadingState.Stopped)
                {
                    player.Stop();
                    PlayAt(Math.Max(0, index - 1));
                }
            }
        }
        #endregion

        public void Dispose()
        {
            Stop();
            player.AudioEnded -= Player_AudioEnded;
            player.Dispose();
        }

        /// <summary>
        /// Plays the first piece from i on that its engine gives a wave for; none left ends the reading.
        /// </summary>
        private void PlayAt(int i)
        {
            for (; i < queue.Count; i++)
            {
                byte[] wave = null;
                try
                {
                    wave = voices.GetWave(queue[i].Info);
                }
                catch (Exception e)
                {
                    Log.Logger.Here().Error(e, "Piece {Piece} not read.", queue[i].Info);
                }
                if (wave == null || wave.Length <= 44)
                {
                    continue;
                }
                index = i;
                State = ReadingState.Playing;
                Highlight?.Invoke(this, queue[i]);
                player.Play(new WaveFileReader(new MemoryStream(wave)));
                return;
            }
            if (State != ReadingState.Stopped)
            {
                Finish();
            }
        }

        private void Finish()
        {
            State = ReadingState.Stopped;
            // The tags' settings stay with the reading: the engine goes back to the user's.
            voices.Hitachi.ApplySetting(setting);
            Ended?.Invoke(this, EventArgs.Empty);
        }

        private void Player_AudioEnded(object sender, EventArgs e)
        {
            lock (sync)
            {
                if (State == ReadingState.Playing)
                {
                    PlayAt(index + 1);
                }
            }
        }
    }
}
