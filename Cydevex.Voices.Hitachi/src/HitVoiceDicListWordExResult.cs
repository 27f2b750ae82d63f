/*
 * Carries one entry's Word, Reading, Hinshi and Option values plus an error code, and HasError is
 * true for any nonzero code.
 */
namespace Cydevex.Voices.Hitachi
{
    public class HitVoiceDicListWordExResult : IHitvoiceResult
    {
        public int Hinshi { get; set; }
        public WordOption Option { get; set; }
        public string Reading { get; set; }
        public string Word { get; set; }
        public int ErrorCode { get; set; }

        public bool HasError => this.ErrorCode != 0;
    }
}
