/*
 * Pairs a count with an error code, and any nonzero code makes HasError true.
 */
namespace Cydevex.Voices.Hitachi
{
    public class HitVoiceDicGetCountResult : IHitvoiceResult
    {
        public int Count { get; set; }
        public int ErrorCode { get; set; }

        public bool HasError => this.ErrorCode != 0;
    }
}
