namespace Cydevex.JukeDoX.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cydevex.JukeDoX.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   JukeDoX Biz ({0}) の Base to Text to eVoice への類似したローカライズされた文字列を検索します。
        /// </summary>
        internal static string AboutVersionPrefix {
            get {
                return ResourceManager.GetString("AboutVersionPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同じ音声が登録されています。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string AkreadyRegisterd {
            get {
                return ResourceManager.GetString("AkreadyRegisterd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap edit_insert {
            get {
                object obj = ResourceManager.GetObject("edit_insert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap edit_save {
            get {
                object obj = ResourceManager.GetObject("edit_save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   試用期間は終了しました。JukeDox3 を継続してご利用になる場合は、 JukeDox サイト (JukeDoXSiteURI) よりご購入の方法をご参照下さい。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string Evaluation {
            get {
                return ResourceManager.GetString("Evaluation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   評価版を{0}日間ご試用いただいています。のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string EvaluationPostfix {
            get {
                return ResourceManager.GetString("EvaluationPostfix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap filelist_bottom {
            get {
                object obj = ResourceManager.GetObject("filelist_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap filelist_delete {
            get {
                object obj = ResourceManager.GetObject("filelist_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap filelist_down {
            get {
                object obj = ResourceManager.GetObject("filelist_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap filelist_top {
            get {
                object obj = ResourceManager.GetObject("filelist_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap filelist_up {
            get {
                object obj = ResourceManager.GetObject("filelist_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   現在登録されているユーザー辞書の登録数は、（{0}）語登録可能な辞書数（{1}）を超過しています。
        ///
        ///、日立辞書の登録数が 10000 以上の場合、ユーザー辞書が正しく認識できません。再度登録可能な語数までテキスト辞書を削減してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicLimit {
            get {
                return ResourceManager.GetString("HitachiDicLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ホームページの URL のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string HomePage {
            get {
                return ResourceManager.GetString("HomePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に類似した型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Icon icon {
            get {
                object obj = ResourceManager.GetObject("icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap logo {
            get {
                object obj = ResourceManager.GetObject("logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap logo_blue {
            get {
                object obj = ResourceManager.GetObject("logo_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_next {
            get {
                object obj = ResourceManager.GetObject("playback_next", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_pause {
            get {
                object obj = ResourceManager.GetObject("playback_pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_play {
            get {
                object obj = ResourceManager.GetObject("playback_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_prev {
            get {
                object obj = ResourceManager.GetObject("playback_prev", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_record {
            get {
                object obj = ResourceManager.GetObject("playback_record", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_stop {
            get {
                object obj = ResourceManager.GetObject("playback_stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_zoomin {
            get {
                object obj = ResourceManager.GetObject("playback_zoomin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap playback_zoomout {
            get {
                object obj = ResourceManager.GetObject("playback_zoomout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap setting_dict {
            get {
                object obj = ResourceManager.GetObject("setting_dict", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap setting_font {
            get {
                object obj = ResourceManager.GetObject("setting_font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap setting_save {
            get {
                object obj = ResourceManager.GetObject("setting_save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap setting_sign {
            get {
                object obj = ResourceManager.GetObject("setting_sign", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap setting_sym {
            get {
                object obj = ResourceManager.GetObject("setting_sym", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) に類似したローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap splash {
            get {
                object obj = ResourceManager.GetObject("splash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   音声エンジンが見つかりません。再セットアップを試してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string VoiceEngineNotAvailable {
            get {
                return ResourceManager.GetString("VoiceEngineNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   音声エンジンが見つかりません のようなローカライズされた文字列を検索します。
        /// </summary>
        internal static string VoiceEngineNotAvailableCaption {
            get {
                return ResourceManager.GetString("VoiceEngineNotAvailableCaption", resourceCulture);
            }
        }
    }
}
