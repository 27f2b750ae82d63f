namespace Cydevex.Voices.Hitachi.Winforms.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、型指定されたリソース クラスです。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class HitachiResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HitachiResources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cydevex.Voices.Hitachi.Winforms.Properties.HitachiResources", typeof(HitachiResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対し、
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
        ///   すべて に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string AllSigns {
            get {
                return ResourceManager.GetString("AllSigns", resourceCulture);
            }
        }

        /// <summary>
        ///   変更を保存しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ConfirmDicSave {
            get {
                return ResourceManager.GetString("ConfirmDicSave", resourceCulture);
            }
        }

        /// <summary>
        ///   保存の確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ConfirmDicSaveCaption {
            get {
                return ResourceManager.GetString("ConfirmDicSaveCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   同じ単語が辞書に登録されています。上書きしますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string DicOverwriteConfirm {
            get {
                return ResourceManager.GetString("DicOverwriteConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   辞書の上書き確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string DicOverwriteConfirmCaption {
            get {
                return ResourceManager.GetString("DicOverwriteConfirmCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   ユーザー辞書の登録数（{0}）が、登録できる語数（{1}）を超えています。登録できる語数まで減らしてから保存してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicLimit {
            get {
                return ResourceManager.GetString("HitachiDicLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   辞書の登録数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicLimitCaption {
            get {
                return ResourceManager.GetString("HitachiDicLimitCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   単語を入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EmptyWord {
            get {
                return ResourceManager.GetString("EmptyWord", resourceCulture);
            }
        }

        /// <summary>
        ///   読みを入力してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string EmptyReading {
            get {
                return ResourceManager.GetString("EmptyReading", resourceCulture);
            }
        }

        /// <summary>
        ///   入力エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string InputErrorCaption {
            get {
                return ResourceManager.GetString("InputErrorCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   「{0}」は辞書に登録されています。  登録済みの読み: {1} 読み込む読み: {2}  読み込む読みに置き換えますか？（いいえ: 登録済みの読みを残します） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ImportConflict {
            get {
                return ResourceManager.GetString("ImportConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   読み込みの確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string ImportConflictCaption {
            get {
                return ResourceManager.GetString("ImportConflictCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   辞書ファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.* に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string DictionaryFileFilter {
            get {
                return ResourceManager.GetString("DictionaryFileFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   ユーザー辞書 - {0} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string DictionaryEditTitle {
            get {
                return ResourceManager.GetString("DictionaryEditTitle", resourceCulture);
            }
        }
    }
}
