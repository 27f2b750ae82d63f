using System.Collections.Generic;
using Cydevex.JukeDoX.Reading;
using Cydevex.Voices;

namespace Cydevex.JukeDoX
{
  /// <summary>
  /// 音声タグ 1 種。本文に <c>&lt;名前 値&gt;</c> の形で書かれ (TextBlockViewPanel.InputTag)、
  /// JDRichTextBox が Regex で色付けし、読み上げ側が Regex で読み取る。
  /// Setting が null のタグは読み上げエンジンを選ぶ (Engine)。そうでないタグは、
  /// Engine の音声設定 (VoiceSetting の Setting という名前のプロパティ) を、
  /// Regex の "value" グループの値に変える。
  /// </summary>
  public class VoiceTag
  {
    public VoiceTag(string name, string description, TagType engine, string setting, string param)
    {
      this.Name = name;
      this.Description = description;
      this.Engine = engine;
      this.Setting = setting;
      this.Param = param;
      this.Regex = setting == null
        ? "<" + name + ">"
        : "<" + name + @" (?<value>\d+(?:\.\d+)?)>";
    }

    /// <summary>タグ名 (InputTag の tag)。</summary>
    public string Name { get; }

    /// <summary>メニューに出す説明。</summary>
    public string Description { get; }

    /// <summary>選ぶエンジン、または設定を変えるエンジン。</summary>
    public TagType Engine { get; }

    /// <summary>変える VoiceSetting のプロパティ名。エンジンを選ぶタグは null。</summary>
    public string Setting { get; }

    /// <summary>挿入時の既定パラメータ (区切りの空白を含む。InputTag の param)。</summary>
    public string Param { get; }

    /// <summary>本文中のタグに合う正規表現。</summary>
    public string Regex { get; }
  }

  /// <summary>
  /// 読み上げが解する音声タグの一覧。
  /// </summary>
  public class TagList
  {
    public List<VoiceTag> List { get; } = new List<VoiceTag>
    {
      new VoiceTag("日本語", "日本語エンジンで読む", TagType.Hitachi, null, ""),
      new VoiceTag("外国語", "外国語 (Windows 音声) で読む", TagType.SAPI, null, ""),
      new VoiceTag("標準", "設定のエンジンに戻す", TagType.Original, null, ""),
      new VoiceTag("種類", "声の種類 (番号)", TagType.Hitachi, nameof(VoiceSetting.HitachiKind), " " + HitachiVoiceDefault),
      new VoiceTag("速度", "速度 (0～9)", TagType.Hitachi, nameof(VoiceSetting.HitachiSpeed), " 4"),
      new VoiceTag("高さ", "高さ (0～9)", TagType.Hitachi, nameof(VoiceSetting.HitachiPitch), " 5"),
      new VoiceTag("抑揚", "抑揚 (0～9)", TagType.Hitachi, nameof(VoiceSetting.HitachiIntonation), " 5"),
      new VoiceTag("音量", "音量 (0～9)", TagType.Hitachi, nameof(VoiceSetting.HitachiVolume), " 5"),
      new VoiceTag("倍速", "倍速モード (0.1～3.0)", TagType.Hitachi, nameof(VoiceSetting.HitachiFast), " 1.0"),
    };

    private static readonly int HitachiVoiceDefault = new VoiceSetting().HitachiKind;
  }
}
