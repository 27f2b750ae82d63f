/*
 * A result holding only an error code; a default instance has code zero and reports no error.
 */
namespace Cydevex.Voices.Hitachi
{
    public struct HitVoiceResult : IHitvoiceResult
    {
        public int ErrorCode { get; set; }

        public bool HasError => this.ErrorCode != 0;
    }
}
