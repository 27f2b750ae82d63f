/*
 * Pairs a text as it was read with its editable copy. An edit is detected by comparing the two
 * after line-ending normalization, so changing only CRLF to LF does not count as a modification.
 */
using System.Collections.Generic;
using Cydevex.Shared;

namespace Cydevex.JukeDoX.Documents {
    public class DocumentText {

        public string OriginalText {
            get;
        }

        public string Text {
            get;
            set;
        }

        public IList<IImageProvider> ImageProviders {
            get;
        }

        public bool IsModified {
            get {
                var sc = System.StringComparer.InvariantCulture;
                return !sc.Equals(OriginalText.NormalizeNewLine(), Text.NormalizeNewLine());
            }
        }

        public DocumentText(string text)
            : this(text, Cydevex.JukeDoX.Documents.ImageProviders.Empty) {
        }

        public DocumentText(string text, IList<IImageProvider> imageProviders) {
            // OriginalText is fixed here, and only Text changes afterwards, so IsModified always
            // compares against the text as first given.
            OriginalText = text;
            Text = text;
            ImageProviders = imageProviders;
        }

        private DocumentText() {
        }

        public override string ToString() {
            return $"{nameof(OriginalText)}: {OriginalText}, {nameof(Text)}: {Text}, {nameof(ImageProviders)}: {ImageProviders}, {nameof(IsModified)}: {IsModified}";
        }
    }
}
