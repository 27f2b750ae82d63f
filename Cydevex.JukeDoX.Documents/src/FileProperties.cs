/*
 * Fills document properties from the file system rather than from document content. The file name
 * becomes Title, the creation and last-write times become CreatedDate and LastModifiedDate as
 * text, the owner account becomes Creator, and the installed UI culture becomes Language. All
 * other properties stay null unless set later.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Cydevex.JukeDoX.Documents {
    public class FileProperties : IProperties {

        public string Category { get; set; }
        public string ContentStatus { get; set; }
        public string CreatedDate { get; set; }
        public string Creator { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public CultureInfo Language { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedDate { get; set; }
        public string Revision { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }

        public FileProperties(string path) {
            Init(path);
        }

        private void Init(string path) {
            try {
                var fi = new FileInfo(path);
                // If a step throws, the error is logged and not rethrown. Properties set before
                // that step keep their values and the rest stay null, so a failing
                // GetAccessControl leaves every one of them null.
                var fs = fi.GetAccessControl();
                Title = fi.Name;
                CreatedDate = fi.CreationTime.ToString();
                LastModifiedDate = fi.LastWriteTime.ToString();
                Creator = fs.GetOwner(typeof(NTAccount)).Value;
                Language = System.Globalization.CultureInfo.InstalledUICulture;
            } catch (Exception ex) {
                Serilog.Log.Logger.Here().Error(ex, "");
            }
        }
    }
}
