using System;
using System.Runtime.CompilerServices;
using System.Timers;
using Serilog;

namespace Cydevex.Voices.Hitachi
{
    public class HitVoiceDicListWordResult : IHitvoiceResult
    {
        /// <summary>
        /// 機能名
        /// HV_DIC_ListWord
        /// 概要説明
        /// 登録読みの一覧取得を行います。
        /// コメント
        /// 指定した番号の登録読み(最大１００単語)を取得します。
        /// </summary>
        /// <remarks>
        /// AccMae 前ｱｸｾﾝﾄ型
        /// AccAto 後ｱｸｾﾝﾄ型
        /// </remarks>
        public int AccAto { get; set; } = 0;
        public int AccMae { get; set; } = 0;
        public string Reading { get; set; }
        public string Word { get; set; }
        public int ErrorCode { get; set; }
        /// <summary>
        /// A nonzero ErrorCode counts as failure; zero is the only success value.
        /// </summary>
        public bool HasError => ErrorCode != 0;
    }
    /// <summary>
    /// 機能名
    /// HV_GetReadSign
    /// 概要説明
    /// 記号読み上げを行います。
    /// コメント
    /// 文字式の記号＜*.def＞の定義に従い、記号を読み上げ、＜*.kf＞を生成します。
    /// </summary>
    public class HitVoiceGetReadSignResult : IHitvoiceResult
    {
        /// <summary>
        /// 種別
        /// 0：ﾃｷｽﾄに文を複写、1:ﾃｷｽﾄを直接解析．
        /// </summary>
        public int Type { get; set; } = 0;
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    /// <summary>
    /// This type does not implement IHitvoiceResult, so it carries no error code of its own; each
    /// engine result reports its own.
    /// </summary>
    public class HitVoiceSwitcherDicGetCountResult
    {
        /// <summary>
        /// 機能名
        /// HV_DIC_GetCount
        /// 概要説明
        /// 登録読み件数取得を行います。
        /// コメント
        /// 登録読み件数を取得します。
        /// </summary>
        public HitVoiceDicGetCountResult V3Result {get;set;}
        public HitVoiceDicGetCountResult V4Result {get;set;}
    }
    /// <summary>
    /// 機能名
    /// HV_DIC_ListWord_Ex
    /// 概要説明
    /// 登録読みの一覧取得を行います。(文字コード可变長に対応)
    /// コメント
    /// 指定した番号の登録読みを取得(バイト数で指定)します。
    /// </summary>
    public class HitVoiceSwitcherDicListWordExResult
    {
        public HitVoiceDicListWordExResult V3Result { get; set; }
        public HitVoiceDicListWordExResult V4Result { get; set; }
    }
    /// <summary>
    /// 機能名
    /// HV_DIC_ListWord
    /// 概要説明
    /// 登録読みの一覧取得を行います。
    /// コメント
    /// 指定した番号の登録読み(最大１００単語)を取得します。
    /// </summary>
    public class HitVoiceSwitcherDicListWordResult
    {
        public HitVoiceDicListWordResult V3Result { get; set; }
        public HitVoiceDicListWordResult V4Result { get; set; }

    }
    /// <summary>
    /// 機能名
    /// HV_GetReadSign
    /// 概要説明
    /// 記号読み上げを行います。
    /// コメント
    /// 文字式の記号＜*.def＞の定義に従い、記号を読み上げ、＜*.kf＞を生成します。
    /// </summary>
    public class HitVoiceSwitcherGetReadSignResult
    {
        public HitVoiceGetReadSignResult V3Result { get; set; }
        public HitVoiceGetReadSignResult V4Result { get; set; }
    }
    /// <summary>
    /// 機能名
    /// HV_Synth
    /// 概要説明
    /// 音声合成を行います。
    /// コメント
    /// JPWavフォーマットのデータを音声合成、返却します。
    /// </summary>
    public class HitVoiceSynthResult : IHitvoiceResult
    {
        /// <summary>
        /// The buffer is stored as given, so later changes by the caller show through Buffer.
        /// </summary>
        public HitVoiceSynthResult(int ec, byte[] buf)
        {
            ErrorCode = ec;
            Buffer = buf;
        }
        public byte[] Buffer { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    /// <summary>
    /// 機能名
    /// HV_Execute_WaveOut
    /// 概要説明
    /// 音声合成フル処理を実行します。(簡易版)
    /// コメント
    /// 文字コード可変長対応のデータを音声合成、加工しWavFormatのデータを返却します。
    /// </summary>
    public class HitVoiceWaveOutResult : IHitvoiceResult
    {
        /// <summary>
        /// One call yields one block of wave data; keep calling until EndFlag is true to get the
        /// whole output.
        /// </summary>
        public HitVoiceWaveOutResult(int ec, byte[] buf, int size, bool end)
        {
            ErrorCode = ec;
            Buffer = buf;
            WaveSize = size;
            EndFlag = end;
        }
        /// <summary>
        /// HJWaveフォーマットのバイト配列
        /// </summary>
        public byte[] Buffer { get; set; }
        /// <summary>
        /// 合成終了判定．
        /// 0x01：Waveデータの最終ブロック
        /// 0x00：Waveデータの最終ブロックではない
        /// </summary>
        public bool EndFlag { get; set; }
        /// <summary>
        /// Number of valid bytes in Buffer, which may be fewer than Buffer.Length.
        /// </summary>
        public int WaveSize { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }
}
