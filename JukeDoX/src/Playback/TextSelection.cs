using Cydevex.JukeDoX.Documents;

namespace Cydevex.JukeDoX.Playback
{
  /// <summary>
  /// A range of one text of a chapter: Start and Length index Text.Text (Length may be 0: the
  /// caret only, for the "from here" requests).
  /// </summary>
  public class TextSelection
  {
    public TextSelection(IChapter chapter, DocumentText text, int start, int length)
    {
      Chapter = chapter;
      Text = text;
      Start = start;
      Length = length;
    }

    public IChapter Chapter { get; }

    public DocumentText Text { get; }

    public int Start { get; }

    public int Length { get; }
  }
}
