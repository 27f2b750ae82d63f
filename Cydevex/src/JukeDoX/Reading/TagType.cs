/*
 * Lists three kinds of reading tags: Hitachi, SAPI and Original.
 */
namespace Cydevex.JukeDoX.Reading
{
    public enum TagType
    {
        Hitachi,
        SAPI,
        Original
    }
}
