using Cydevex.Voices.Reading;

namespace Cydevex.JukeDoX
{
  /// <summary>
  /// The view of the shown chapter as the reading and the tag insertion use it.
  /// </summary>
  public interface IEditStateService
  {
    /// <summary>Inserts the tag <c>&lt;tag param&gt;</c> at the caret (param carries its own separator).</summary>
    void InputTag(string tag, string param);

    /// <summary>Highlights the piece being read, searched from the offset opt of the text on.</summary>
    void SetHighlight(IReadingInfo ri, int opt);

    /// <summary>Clears the highlight.</summary>
    void ResetHighlight();
  }
}
