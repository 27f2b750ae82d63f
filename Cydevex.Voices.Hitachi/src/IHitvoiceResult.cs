namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// エンジン呼び出しの結果。ErrorCode 0 が成功。
    /// </summary>
    public interface IHitvoiceResult
    {
        int ErrorCode { get; }
        bool HasError { get; }
    }
}
