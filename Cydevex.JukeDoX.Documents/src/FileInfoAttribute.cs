using System;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 文書形式のファイル拡張子。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FileInfoAttribute : Attribute
    {
        public FileInfoAttribute(params string[] extensions)
        {
            Extensions = extensions;
        }

        /// <summary>
        /// Extensions with their leading dot, such as ".docx".
        /// </summary>
        public string[] Extensions { get; }
    }
}
