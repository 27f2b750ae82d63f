namespace Cydevex.Voices.Hitachi.WPF.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、型指定されたリソース クラスです。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class HitachiResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal HitachiResources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cydevex.Voices.Hitachi.WPF.Properties.HitachiResources", typeof(HitachiResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        ///   変更を辞書に保存しますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicConfirmSave {
            get {
                return ResourceManager.GetString("HitachiDicConfirmSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存の確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicConfirmSaveCaption {
            get {
                return ResourceManager.GetString("HitachiDicConfirmSaveCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同じ語がすでに登録されています。上書きしますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicConfirmOverwrite {
            get {
                return ResourceManager.GetString("HitachiDicConfirmOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上書きの確認 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string HitachiDicConfirmOverwriteCaption {
            get {
                return ResourceManager.GetString("HitachiDicConfirmOverwriteCaption", resourceCulture);
            }
        }
    }
}
