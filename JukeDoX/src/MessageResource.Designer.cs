namespace Cydevex.JukeDoX {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MessageResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageResource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cydevex.JukeDoX.MessageResource", typeof(MessageResource).Assembly);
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
        
        internal static string DelimiterNeedOne {
            get {
                return ResourceManager.GetString("DelimiterNeedOne", resourceCulture);
            }
        }
        
        internal static string DicOverwriteConfirm {
            get {
                return ResourceManager.GetString("DicOverwriteConfirm", resourceCulture);
            }
        }
        
        internal static string DicOverwriteConfirmCaption {
            get {
                return ResourceManager.GetString("DicOverwriteConfirmCaption", resourceCulture);
            }
        }
        
        internal static string DownloadSiteCanNotOpen {
            get {
                return ResourceManager.GetString("DownloadSiteCanNotOpen", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string ManualCanNotOpen {
            get {
                return ResourceManager.GetString("ManualCanNotOpen", resourceCulture);
            }
        }
        
        internal static string ManualNotFound {
            get {
                return ResourceManager.GetString("ManualNotFound", resourceCulture);
            }
        }
        
        internal static string UserRegCheckCaption {
            get {
                return ResourceManager.GetString("UserRegCheckCaption", resourceCulture);
            }
        }
        
        internal static string UserRegNeedReg {
            get {
                return ResourceManager.GetString("UserRegNeedReg", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineCheckDigitError {
            get {
                return ResourceManager.GetString("UserRegOfflineCheckDigitError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineDateError {
            get {
                return ResourceManager.GetString("UserRegOfflineDateError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineEmptyError {
            get {
                return ResourceManager.GetString("UserRegOfflineEmptyError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineError {
            get {
                return ResourceManager.GetString("UserRegOfflineError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineLengthError {
            get {
                return ResourceManager.GetString("UserRegOfflineLengthError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineMailInvalidError {
            get {
                return ResourceManager.GetString("UserRegOfflineMailInvalidError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineMailNotSameError {
            get {
                return ResourceManager.GetString("UserRegOfflineMailNotSameError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineNotNumericError {
            get {
                return ResourceManager.GetString("UserRegOfflineNotNumericError", resourceCulture);
            }
        }
        
        internal static string UserRegOfflineUnknownError {
            get {
                return ResourceManager.GetString("UserRegOfflineUnknownError", resourceCulture);
            }
        }
        
        internal static string UserRegReamainSource {
            get {
                return ResourceManager.GetString("UserRegReamainSource", resourceCulture);
            }
        }
    }
}
