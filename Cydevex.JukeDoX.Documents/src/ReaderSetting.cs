/*
 * Holds reading options for documents (Aozora-style ruby, docx, pdf and table size limits) as
 * bindable properties. Every setter compares the new value with its backing field and, only when
 * they differ, stores it and raises PropertyChanged with the property's own name through
 * RaisePropertyChanged. The constructor sets the defaults through the fields, so no change events
 * are raised during construction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 読み込み時の設定。
    /// </summary>
    public class ReaderSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// 初期化。
        /// </summary>
        public ReaderSetting()
        {
            // Fields are set directly, so no PropertyChanged event fires while the object is being
            // built.
            _RetriveAozoraRuby = false;
            _DeleteAozoraRuby = false;
            // Default ruby delimiter pair: a reading enclosed by 《 and 》.
            _AozoraRubyStyle = new[]
            {
                Tuple.Create("《", "》")
            };
            _DocxTableAsTable = false;
            // Default depth of four heading levels for docx reading.
            _DocxHeaddingDepth = 4;
            _DocxIgnoreEmptyParagraph = true;
            _PdfOutlineMode = false;
            
            _ReplaceRuby = false;
            // Both minimum table dimensions default to five.
            _MinColumnCount = 5;
            _MinRowCOunt = 5;
        }

        /// <summary>
        /// 読み込み時にルビが設定されている文を読みで置き換える。
        /// </summary>
        private bool _ReplaceRuby;
        /// <summary>
        /// The Description attribute repeats the summary text so it is available through
        /// component-model metadata.
        /// </summary>
        [Description("読み込み時にルビが設定されている文を読みで置き換える。")]
        public bool ReplaceRuby
        {
            get
            {
                return _ReplaceRuby;
            }
            set
            {
                // Setting the same value again is a no-op, so listeners only hear about real
                // changes.
                if (value == _ReplaceRuby)
                    return;
                _ReplaceRuby = value;
                // CallerMemberName supplies "ReplaceRuby" as the event's property name.
                RaisePropertyChanged();
            }
        }

        #region パラメータがいつの間にか増えていた
        /// <summary>
        /// 最小列数。
        /// ExcelとかpdfのTableタグ。
        /// </summary>
        private int _MinColumnCount;
        /// <summary>
        /// Minimum column count for tables; setting it raises PropertyChanged only when the value
        /// changes.
        /// </summary>
        public int MinColumnCount
        {
            get
            {
                return _MinColumnCount;
            }
            set
            {
                if (value == _MinColumnCount)
                    return;
                _MinColumnCount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 最小行数。
        /// </summary>
        private int _MinRowCOunt;
        /// <summary>
        /// Backed by _MinRowCOunt; the event name comes from this property, not the field.
        /// </summary>
        public int MinRowCount
        {
            get
            {
                return _MinRowCOunt;
            }
            set
            {
                if (value == _MinRowCOunt)
                    return;
                _MinRowCOunt = value;
                RaisePropertyChanged();
            }
        }
        #endregion


        /// <summary>
        /// 青空文庫形式のルビを取得するか。
        /// </summary>
        private bool _RetriveAozoraRuby;
        /// <summary>
        /// Whether Aozora-style ruby is picked up while reading; default false.
        /// </summary>
        [Description("青空文庫形式のルビを取得する。")]
        public bool RetriveAozoraRuby
        {
            get
            {
                return _RetriveAozoraRuby;
            }
            set
            {
                if (value == _RetriveAozoraRuby)
                    return;
                _RetriveAozoraRuby = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 青空文庫形式のルビを削除する。
        /// </summary>
        private bool _DeleteAozoraRuby;
        /// <summary>
        /// Whether Aozora-style ruby is removed while reading; default false.
        /// </summary>
        [Description("青空文庫形式のルビを削除する。")]
        public bool DeleteAozoraRuby
        {
            get
            {
                return _DeleteAozoraRuby;
            }
            set
            {
                if (value == _DeleteAozoraRuby)
                    return;
                _DeleteAozoraRuby = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 青空文庫のルビと判定する記号。
        /// </summary>
        private Tuple<string, string>[] _AozoraRubyStyle;
        [Description("青空文庫のルビと判定する記号。")]
        public Tuple<string, string>[] AozoraRubyStyle
        {
            get
            {
                return _AozoraRubyStyle;
            }
            set
            {
                // Arrays are compared by reference, so a new array with equal content still raises
                // the event, and changing elements inside the current array raises nothing.
                if (value == _AozoraRubyStyle)
                    return;
                _AozoraRubyStyle = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// docx読み込み時に、テーブルをテーブルとして読み込む。
        /// </summary>
        private bool _DocxTableAsTable;
        /// <summary>
        /// Whether docx tables are read as tables; default false.
        /// </summary>
        [Description("docx読み込み時に、テーブルをテーブルとして読み込む。")]
        public bool DocxTableAsTable
        {
            get
            {
                return _DocxTableAsTable;
            }
            set
            {
                if (value == _DocxTableAsTable)
                    return;
                _DocxTableAsTable = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// docx読み込み時に見出しとして取り出す深さ。
        /// </summary>
        private int _DocxHeaddingDepth;
        /// <summary>
        /// Heading depth taken from docx; any int is stored without range checking.
        /// </summary>
        [Description("docx読み込み時に見出しとして取り出す深さ。")]
        public int DocxHeaddingDepth
        {
            get
            {
                return _DocxHeaddingDepth;
            }
            set
            {
                if (value == _DocxHeaddingDepth)
                    return;
                _DocxHeaddingDepth = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// docx読み込み時に空の段落を無視する。
        /// </summary>
        private bool _DocxIgnoreEmptyParagraph;
        /// <summary>
        /// Skipping empty docx paragraphs is on by default.
        /// </summary>
        [Description("docx読み込み時に空の段落を無視する。")]
        public bool DocxIgnoreEmptyParagraph
        {
            get
            {
                return _DocxIgnoreEmptyParagraph;
            }
            set
            {
                if (value == _DocxIgnoreEmptyParagraph)
                    return;
                _DocxIgnoreEmptyParagraph = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// pdf読み込み時にしおり単位で読み込む。
        /// </summary>
        private bool _PdfOutlineMode;
        /// <summary>
        /// Reading pdf per bookmark is off by default.
        /// </summary>
        [Description("pdf読み込み時にしおり単位で読み込む。")]
        public bool PdfOutlineMode
        {
            get
            {
                return _PdfOutlineMode;
            }
            set
            {
                if (value == _PdfOutlineMode)
                    return;
                _PdfOutlineMode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// プロパティ変更時のイベント。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティが変わった時に発生させる。
        /// </summary>
        /// <param name="name">変わったプロパティ名。</param>
        protected virtual void RaisePropertyChanged([CallerMemberName]string name = "")
        {
            // With no subscribers the event field is null, so the method returns without creating
            // event arguments.
            if (PropertyChanged == null)
                return;
            var e = new PropertyChangedEventArgs(name);
            // Subscribers run synchronously inside the setter that changed the value.
            PropertyChanged(this, e);
        }
    }
}
