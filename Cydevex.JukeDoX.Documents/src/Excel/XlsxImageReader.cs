/*
 * Collects the pictures anchored in a worksheet's drawings and tells which of them cover a given
 * cell. The constructor reads the drawing relationship ids from the worksheet, resolves them to
 * drawing parts, and turns each one-cell or two-cell anchor that embeds an image into a source
 * holding a cell rectangle. Anchors that fail are dropped, and the rest go into a list built once.
 * Cell lookups then filter that list by column and row. GetRight and GetBottom report the furthest
 * anchored column and row so the caller can widen the sheet grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using System.Drawing;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Cydevex.JukeDoX.Documents.Excel
{
    internal class XlsxImageReader
    {
        /// <summary>
        /// The worksheet whose relationships resolve the drawing ids; GetDrawingPart needs it after
        /// construction.
        /// </summary>
        readonly WorksheetPart wspart;

        public XlsxImageReader(WorksheetPart wspart)
        {
            this.wspart = wspart;

            // The whole chain below is lazy until ToList, so every drawing is read here, once; the
            // null filter removes anchors that had no image or bad markers.
            string[] ids = GetIDs(wspart);
            IEnumerable<DrawingsPart> dps = GetPart(ids);

            ImageSources = GetImageSourecs(dps).Where(s => s != null).ToList();
        }

        public IList<XlsxImageSource> ImageSources { get; }
	/// <summary>
	/// Column and row are zero-based cell indexes, as read from the anchor markers; the result is a
	/// lazy filter that the caller materializes.
	/// </summary>
	public IEnumerable<IImageProvider> GetImageProviders(int col, int row) => ImageSources.Where(s => s.Check(col, row));

        /// <summary>
        /// Gives 0 with no images; the caller adds one to turn the index into a count, so a picture
        /// whose rectangle ends at column 7 asks for at least 8 columns.
        /// </summary>
        public int GetRight()=> ImageSources.Any() ? ImageSources.Max(i => i.GetRight()) : 0;
        public int GetBottom()=> ImageSources.Any() ? ImageSources.Max(i => i.GetBottom()) : 0;

        /// <summary>
        /// A one-cell anchor's extent is ignored; only its start cell is kept, as a zero-size
        /// rectangle.
        /// </summary>
        XlsxImageSource CreateImageSource(Xdr.OneCellAnchor a, DrawingsPart dp)
        {
            var img = GetImagePart(a.GetFirstChild<Xdr.Picture>(), dp);
            if (img == null) { return null; }
            try
            {
                var fm = a.FromMarker;
                // Marker ids are element text; int.Parse throws on bad text, which the catch logs
                // before returning null.
                var column = int.Parse(fm.ColumnId.Text);
                var row = int.Parse(fm.RowId.Text);

                var rect = new Rectangle(column, row, 0, 0);
                return new XlsxImageSource(img, rect);
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex , "");
                return null;
            }
        }

        /// <summary>
        /// Width and height are differences of cell indexes, so an anchor from (1,2) to (4,6) gives
        /// a 3 by 4 rectangle with Right 4 and Bottom 6, covering columns 1 to 4 and rows 2 to 6;
        /// offsets inside cells are ignored.
        /// </summary>
        XlsxImageSource CreateImageSource(Xdr.TwoCellAnchor a, DrawingsPart dp)
        {
            var img = GetImagePart(a.GetFirstChild<Xdr.Picture>(), dp);
            if (img == null) { return null; }
            try
            {
                var fm = a.FromMarker;
                var tm = a.ToMarker;
                var fx = int.Parse(fm.ColumnId.Text);
                var fy = int.Parse(fm.RowId.Text);
                var tx = int.Parse(tm.ColumnId.Text);
                var ty = int.Parse(tm.RowId.Text);
                var width = tx - fx;
                var height = ty - fy;

                var rect = new Rectangle(fx, fy, width, height);
                return new XlsxImageSource(img, rect);
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex ,"");
                return null;
            }
        }

        /// <summary>
        /// A failing lookup is logged and gives null, as does a part that is not a drawing part, so
        /// GetPart can skip the id.
        /// </summary>
        DrawingsPart GetDrawingPart(string id)
        {
            try
            {
                var dp = wspart.GetPartById(id);
                return (dp is DrawingsPart) ? dp as DrawingsPart : null;
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error( ex, "");
                return null;
            }
        }

        /// <summary>
        /// Only Drawing elements directly under the worksheet are read; blank ids are skipped, and
        /// a sheet without drawings gives an empty array.
        /// </summary>
        string[] GetIDs(WorksheetPart wsp)
        {
            var ds = wsp.Worksheet.Elements<Drawing>();
            if (ds.Any())
            {
                return ds.Select(d => d?.Id?.Value).Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
            }
            return new string[0];
        }

        /// <summary>
        /// Follows the picture's blip embed id into the drawing's relationships; a null picture (an
        /// anchor holding something else), a blank id, a failed lookup or a non-image part all give
        /// null, without logging.
        /// </summary>
        ImagePart GetImagePart(Xdr.Picture p, DrawingsPart dp)
        {
            var id = p?.BlipFill?.Blip?.Embed?.Value;
            if (string.IsNullOrWhiteSpace(id)) { return null; }

            try
            {
                var pp = dp.GetPartById(id);
                return (pp is ImagePart) ? pp as ImagePart : null;
            }
            catch (Exception ) { return null; }
        }

        /// <summary>
        /// Absolute anchors are skipped because they carry no cell position; an anchor without an
        /// image still yields null here, which the constructor filters out, and any other element
        /// kind yields nothing.
        /// </summary>
        IEnumerable<XlsxImageSource> GetImageSourecs(IEnumerable<DrawingsPart> dps)
        {
            foreach (var dp in dps)
            {
                foreach (var d in dp.WorksheetDrawing.Elements())
                {
                    if (d is Xdr.AbsoluteAnchor) { continue; /* ignored */ }
                    if (d is Xdr.OneCellAnchor) { yield return CreateImageSource(d as Xdr.OneCellAnchor, dp); }
                    else if (d is Xdr.TwoCellAnchor) { yield return CreateImageSource(d as Xdr.TwoCellAnchor, dp); }
                }
            }
        }

        /// <summary>
        /// Ids that do not resolve to a drawing part are skipped.
        /// </summary>
        IEnumerable<DrawingsPart> GetPart(string[] drawingIds)
        {
            foreach (var id in drawingIds)
            {
                var dp = GetDrawingPart(id);
                if (dp != null) { yield return dp; }
            }
        }

        /// <summary>
        /// Pairs an image part with the cell rectangle its anchor spans and serves the image
        /// through IImageProvider.
        /// </summary>
        internal class XlsxImageSource : IImageProvider
        {
            readonly ImagePart imagePart;
            readonly Rectangle rectangle;

            public XlsxImageSource(ImagePart imp, Rectangle rect)
            {
                imagePart = imp;
                rectangle = rect;
            }

            // Both edges count, as GetRight and GetBottom size the sheet: a one-cell anchor's
            // zero-size rectangle still covers its own cell.
            public bool Check(int column, int row) => column >= rectangle.Left && column <= rectangle.Right && row >= rectangle.Top && row <= rectangle.Bottom;
            public int GetRight() => rectangle.Right;
            public int GetBottom() => rectangle.Bottom;
            /// <summary>
            /// The stream comes straight from the package part on each call, so the document must
            /// still be open when it is read.
            /// </summary>
            public Stream GetImage()
            {
                return imagePart.GetStream();
            }
        }
    }
}
