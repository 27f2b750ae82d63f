/*
 * Inserts an image from a stream into a Word package and builds the inline run that shows it. The
 * constructor loads the image with System.Drawing and fixes its display size in EMU. GetImage then
 * adds an image part fed from the same stream and records its relationship id and a picture id in
 * fields. It assembles Run, Drawing, Inline, Graphic, GraphicData and Picture through the private
 * Get methods, which read those fields, so AddImage must run before the tree is built. The writer
 * owns the stream and the image and disposes both in Dispose.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Linq;
using D_S=DocumentFormat.OpenXml;
using D_P= DocumentFormat.OpenXml.Packaging;
using D_D= DocumentFormat.OpenXml.Drawing;
using D_DP= DocumentFormat.OpenXml.Drawing.Pictures;
using D_DW= DocumentFormat.OpenXml.Drawing.Wordprocessing;
using D_W= DocumentFormat.OpenXml.Wordprocessing;

namespace Cydevex.JukeDoX.Documents.Word
{
    internal class ImageWriter:IDisposable
    {
        WordprocessingDocument doc;
        System.Drawing.Image img;
        MainDocumentPart mdp ;
        /// <summary>
        /// Source stream, read twice: once by Image.FromStream and once into the image part, so it
        /// has to be seekable.
        /// </summary>
        System.IO.Stream s;

        public ImageWriter(System.IO.Stream _s, D_P.WordprocessingDocument _doc)
        {
            this.s = _s;
            this.doc=_doc;
            this.mdp = this.doc.MainDocumentPart;
            this.img = System.Drawing.Image.FromStream(this.s);

            this.CulcImage();
        }

        /// <summary>
        /// Each call adds a new image part and returns a fresh run, which the caller still has to
        /// insert into a paragraph.
        /// </summary>
        public D_W.Run GetImage()
        {
            this.AddImage();
            Run r = this.GetRun();
            return r;
        }


        /// <summary>
        /// Display width and height in EMU, set once by CulcImage and used for both the inline
        /// extent and the shape transform, so the two always match.
        /// </summary>
        int X;
        int Y;
        /// <summary>
        /// Relationship id of the added image part and the number used as the drawing's id; both
        /// stay unset until AddImage runs.
        /// </summary>
        string id;
        uint pictureId;

        
        private void AddImage()
        {
            var imgType = this.GetImageType();

            D_P.ImagePart ip = this.mdp.AddImagePart(imgType);
            // Image.FromStream has already read from the stream and FeedData reads from the
            // current position, so the stream is rewound to copy the whole file.
            this.s.Seek(0, System.IO.SeekOrigin.Begin);
            ip.FeedData(this.s);

            this.id = mdp.GetIdOfPart(ip);
            // Each picture in the document needs its own id; every writer adds one image part.
            this.pictureId = (uint)this.mdp.ImageParts.Count();
        }

        //画像の大きさ算出
        private void CulcImage()
        {
            // 5,486,400 EMU is 6 inches at 914,400 EMU per inch; wider images are shrunk to fit.
            int MaxWidth = 5486400;
            System.Drawing.GraphicsUnit gu = System.Drawing.GraphicsUnit.Point;

            var bounds = this.img.GetBounds(ref gu);
            
            // GetBounds gives pixels (and sets gu to Pixel), and pixels × 72 / dpi give points.
            // Points × 20 gives twips, and twips × 635 gives EMU. For example, 600 pt × 20 × 635 =
            // 7,620,000 EMU.
            double imgW = bounds.Width * 72f / this.img.HorizontalResolution * 20f * 635f;

            double scale = 1;
            // Shrinks in 10% steps until the width fits, so the result can end well below the
            // limit. For 7,620,000 EMU the steps are 6,858,000, 6,172,200, 5,554,980 and then
            // 4,999,482, with scale 0.9⁴ = 0.6561.
            while (imgW > MaxWidth)
            {
                imgW = imgW * 0.9;
                scale = scale * 0.9;
            }

            this.X = (int)imgW;
            
            // Height gets the same scale factor as width, which keeps the aspect ratio; vertical
            // resolution is used on its own in case it differs from horizontal.
            double imgH = bounds.Height * 72f / this.img.VerticalResolution * 20f * 635f * scale;
            this.Y = (int)imgH;
        }


        private D_DP.BlipFill GetBlipFill() 
        {
            var blipFill = new D_DP.BlipFill();
            // Embed links the picture to the image part through the relationship id set in
            // AddImage.
            var blip = new D_D.Blip() { Embed = id };
            var blipE = new D_D.BlipExtensionList();
            var blipE1 = new D_D.BlipExtension() { Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}" };
            blipE.Append(new D_D.BlipExtension[] { blipE1 });
            blip.Append(new D_D.BlipExtensionList[] { blipE });
            var s_rect = new D_D.SourceRectangle();
            var stretch = new D_D.Stretch();
            var fillR = new D_D.FillRectangle();
            stretch.Append(new D_D.FillRectangle[] { fillR });
            blipFill.Append(new D_D.Blip[] {blip});
            blipFill.Append(new D_D.SourceRectangle[] { s_rect });
            // Stretch with an empty fill rectangle makes the image fill the picture's frame.
            blipFill.Append(new D_D.Stretch[] { stretch });

            return blipFill;
        }

        private D_DW.DocProperties GetDocProperty() 
        {
            // Uses the same pictureId as the non-visual drawing properties in GetNVPP.
            D_DW.DocProperties docProperty = new D_DW.DocProperties() { Id = pictureId, Name = "画像", Description = "画像" };

            return docProperty;
        }

        private D_W.Drawing GetDrawing() 
        {
            var drawing = new D_W.Drawing();
            var inline = this.GetInline();
            drawing.Append(new D_S.OpenXmlElement[] { inline });

            return drawing;
        }

        private D_DW.EffectExtent GetEffectExtent() 
        {
            var effectE = new D_DW.EffectExtent()
            {
                LeftEdge = 0L,
                TopEdge = 0L,
                RightEdge = 0L,
                BottomEdge = 0L,
            };
            return effectE;
        }

        private D_DW.Extent GetExtent() 
        {
            D_DW.Extent extent = new D_DW.Extent() { Cx = GetX(), Cy = GetY() };
            return extent;
        }

        private D_D.Graphic GetGraphic() 
        {
            var graphic = new D_D.Graphic();
            var graphicD = this.GetGraphicData();
            graphic.Append(new D_S.OpenXmlElement[] { graphicD });
            return graphic; 
        }

        private D_D.GraphicData GetGraphicData()
        {
            // The URI marks the graphic data as a DrawingML picture, which is how the Picture
            // child is recognised.
            var graphicData = new D_D.GraphicData() { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" };
            var pic = this.GetPicture();
            graphicData.Append(new D_DP.Picture[] { pic });

            return graphicData;
        }

        /// <summary>
        /// 画像の形式から画像のタイプを取得する
        /// </summary>
        private D_P.ImagePartType GetImageType()
        {
            // RawFormat is the format the stream was decoded from; any format not listed here, Bmp
            // included, falls back to a Bmp part.
            if (System.Drawing.Imaging.ImageFormat.Jpeg.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Jpeg;
            }
            if (System.Drawing.Imaging.ImageFormat.Png.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Png;
            }
            if (System.Drawing.Imaging.ImageFormat.Gif.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Gif;
            }
            if (System.Drawing.Imaging.ImageFormat.Icon.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Icon;
            }
            if (System.Drawing.Imaging.ImageFormat.Tiff.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Tiff;
            }
            if (System.Drawing.Imaging.ImageFormat.Wmf.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Wmf;
            }
            if (System.Drawing.Imaging.ImageFormat.Emf.Equals(img.RawFormat))
            {
                return D_P.ImagePartType.Emf;
            }
            return D_P.ImagePartType.Bmp;
        }

        private D_DW.Inline GetInline()
        {
            var inline = new D_DW.Inline();
            var extent = this.GetExtent();
            var effectE = this.GetEffectExtent();
            var docProp = this.GetDocProperty();
            var nvgfdp = this.GetNVGFDP();
            var graphic = this.GetGraphic();

            // Children go in the order extent, effectExtent, docPr, cNvGraphicFramePr, graphic,
            // which the inline element's schema requires.
            inline.Append(new D_S.OpenXmlElement[] { extent });
            inline.Append(new D_S.OpenXmlElement[] { effectE });
            inline.Append(new D_S.OpenXmlElement[] { docProp });
            inline.Append(new D_S.OpenXmlElement[] { nvgfdp });
            inline.Append(new D_S.OpenXmlElement[] { graphic });

            return inline;
        }

        private D_DW.NonVisualGraphicFrameDrawingProperties GetNVGFDP() 
        {
            var nvgfdp = new D_DW.NonVisualGraphicFrameDrawingProperties();
            // Locks the aspect ratio so resizing in Word keeps the proportions set by CulcImage.
            var gfl = new D_D.GraphicFrameLocks() { NoChangeAspect = true };
            nvgfdp.Append(new D_D.GraphicFrameLocks[] {gfl});

            return nvgfdp;
        }
        private D_DP.NonVisualPictureProperties GetNVPP()
        {
            var nvpp = new D_DP.NonVisualPictureProperties();
            var nvdp = new D_DP.NonVisualDrawingProperties() { Id = pictureId, Name = "画像", Description = "画像" };
            var nvpdp = new D_DP.NonVisualPictureDrawingProperties();
            var pLocks = new D_D.PictureLocks() { NoChangeAspect = true, NoChangeArrowheads = true };
            nvpdp.Append(new D_D.PictureLocks[] { pLocks });

            nvpp.Append( new D_DP.NonVisualDrawingProperties[] { nvdp });
            nvpp.Append(new D_DP.NonVisualPictureDrawingProperties[] { nvpdp });
            
            return nvpp;
        }

        private D_DP.Picture GetPicture() 
        {
            var picture =new D_DP.Picture();
            var nvpp = this.GetNVPP();
            var bf = this.GetBlipFill();
            var sp = this.GetShapeProperty();

            picture.Append(new D_DP.NonVisualPictureProperties[] { nvpp });
            picture.Append(new D_DP.BlipFill[] { bf });
            picture.Append(new D_DP.ShapeProperties[] { sp });

            return picture;
        }

        private Run GetRun()
        {
            var run = new D_W.Run();
            var drawing = this.GetDrawing();
            run.Append(new D_W.Drawing[] { drawing });

            return run;
        }

        private D_DP.ShapeProperties GetShapeProperty() 
        {
            // The transform offset is zero and its extents repeat X and Y; no fill, plus an
            // outline with no fill, draws the picture with no background or border.
            var sp = new D_DP.ShapeProperties() { BlackWhiteMode = D_D.BlackWhiteModeValues.Auto };
            var xfrm = new D_D.Transform2D();
            var offset = new D_D.Offset() { X = 0L, Y = 0L };
            var extents = new D_D.Extents() { Cx =GetX(), Cy =GetY() };
            xfrm.Append(new D_S.OpenXmlElement[] { offset });
            xfrm.Append(new D_S.OpenXmlElement[] { extents });

            var prstGeom = new D_D.PresetGeometry() { Preset = D_D.ShapeTypeValues.Rectangle };
            var avLst = new D_D.AdjustValueList();
            prstGeom.Append(new D_D.AdjustValueList[] { avLst });

            var noFill = new D_D.NoFill();
            var ln = new D_D.Outline();
            var noFill2 = new D_D.NoFill();
            ln.Append(new D_D.NoFill[] { noFill2 });

            sp.Append(new D_D.Transform2D[] { xfrm });
            sp.Append(new D_D.PresetGeometry[] { prstGeom });
            sp.Append(new D_D.NoFill[] { noFill });
            sp.Append(new D_D.Outline[] { ln });

            return sp;
        }

        private int GetX() 
        {
            return this.X;
        }
        private int GetY()
        {
            return this.Y;
        }



        /// <summary>
        /// The finalizer passes false, so it disposes nothing; the image and stream are released
        /// only when Dispose is called.
        /// </summary>
        ~ImageWriter()
        {
            Dispose(false);
        }
        bool disposedValue = false;        
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                
                if (disposing)
                {
                    // Disposes the stream that was handed to the constructor, so the caller must
                    // not use it after disposing the writer.
                    img.Dispose();
                    s.Dispose();

                }

                disposedValue = true;
            }
        }
        public void Dispose() 
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
