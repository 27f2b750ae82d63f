/*
 * Gives an image button mouse-state feedback. The first non-null image assigned through Image
 * becomes the normal look, and tinted copies of it are built at once by drawing it through GDI+
 * color matrices. The mouse overrides then swap among these copies, each swap going back through
 * the same setter, which leaves the built copies alone. Assigning null clears the built state, so
 * the next non-null image rebuilds every copy.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls
{
    public class JDButton : Button
    {
        /// <summary>
        /// True once the copies exist; the mouse handlers swap images only while this holds, and
        /// InitImage rebuilds only while it is false.
        /// </summary>
        private bool inited = false;
        private Image clickImage = null;
        private Image hoverImage = null;
        private Image mainImage = null;
        private Image disableImage = null;

        private System.ComponentModel.IContainer components = null;

        public JDButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides rather than overrides Button.Image, so only assignments made through a
        /// JDButton-typed reference reach InitImage; setting the image through a Button or Control
        /// reference skips building the copies.
        /// </summary>
        public new Image Image
        {
            get => base.Image;
            set
            {
                base.Image = value;
                InitImage(value);
            }
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            if (inited)
            {
                // Press shows the darker copy; release (OnMouseUp) returns to the normal image
                // rather than the hover one, even while the pointer is still over the button.
                Image = clickImage;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (inited)
            {
                Image = hoverImage;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (inited)
            {
                Image = mainImage;
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (inited)
            {
                Image = mainImage;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Image != null)
            {
                // Fits the button to whatever image is shown each time visibility changes, in
                // either direction; the copies have the original's pixel size, so the result is
                // the same in every state.
                this.Size = Image.Size;
            }
        }

        private void InitImage(Image image)
        {
            // Tests the property, which the setter has just assigned from the parameter, so null
            // here means null was assigned and the built state is dropped.
            if (Image == null)
            {
                inited = false;
                return;
            }

            // Later assignments while built, including the swaps to hover and click copies, keep
            // the existing copies; otherwise each swap would rebuild from an already tinted image.
            if (!inited)
            {
                mainImage = image;
                hoverImage = CreateHoverImage(mainImage);
                clickImage = CreateClickImage(mainImage);
                disableImage = CreateDisableImage(mainImage);
            }
            inited = true;
        }

        private Image CreateClickImage(Image i)
        {
            // The blank bitmap has the source's pixel dimensions; the whole source is drawn into
            // it once through the darkening attributes.
            var bitmap = new Bitmap(i.Width, i.Height);
            var darkerMatrix = GetDarkerColorMatrix();
            //新しいImageAttributesオブジェクトを作成する
            var imageAtt = new ImageAttributes();
            //ColorMatrixを設定する
            imageAtt.SetColorMatrix(darkerMatrix,
                ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);

            //ImageAttributesを使用して画像を再描画する
            var rect = new Rectangle(0, 0, i.Width, i.Height);

            using (imageAtt)
            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(i, rect, 0, 0, i.Width, i.Height, GraphicsUnit.Pixel, imageAtt);
            }

            return bitmap;
        }

        private Image CreateHoverImage(Image i)
        {
            var bitmap = new Bitmap(i.Width, i.Height);
            var lighterMatrix = GetLighterColorMatrix();
            //新しいImageAttributesオブジェクトを作成する
            var imageAtt = new ImageAttributes();
            //ColorMatrixを設定する
            imageAtt.SetColorMatrix(lighterMatrix,
                ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);

            //ImageAttributesを使用して画像を再描画する
            var rect = new Rectangle(0, 0, i.Width, i.Height);

            using (imageAtt)
            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(i, rect, 0, 0, i.Width, i.Height, GraphicsUnit.Pixel, imageAtt);
            }

            return bitmap;
        }

        private Image CreateDisableImage(Image i)
        {
            var bitmap = new Bitmap(i.Width, i.Height);
            var grayMatrix = GetGrayScaleMatrix();
            //新しいImageAttributesオブジェクトを作成する
            var imageAtt = new ImageAttributes();
            //ColorMatrixを設定する
            imageAtt.SetColorMatrix(grayMatrix,
                ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);

            //ImageAttributesを使用して画像を再描画する
            var rect = new Rectangle(0, 0, i.Width, i.Height);

            using (imageAtt)
            using (var g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(i, rect, 0, 0, i.Width, i.Height, GraphicsUnit.Pixel, imageAtt);
            }

            return bitmap;
        }

        /// <summary>
        /// GDI+ multiplies each pixel as a row vector [R G B A 1], channels scaled to 0..1, by this
        /// 5x5 matrix; the last row is added as an offset. Here each color channel gains 0.25, so
        /// 128 becomes about 191 and values above that clip at 255, while alpha is kept.
        /// </summary>
        private ColorMatrix GetLighterColorMatrix()
        {
            float rr = 1.0F;

            float rg = 0.0F;

            float rb = 0.0F;

            float rs = 0.0F;

            float gr = 0.0F;

            float gg = 1.0F;

            float gb = 0.0F;

            float gs = 0.0F;

            float br = 0.0F;

            float bg = 0.0F;

            float bb = 1.0F;

            float bs = 0.0F;

            float sr = 0.25F;          // 画像の赤が100%のときに、どの程度加算するか(0.0~1.0)

            float sg = 0.25F;          // 画像の緑が100%のときに、どの程度加算するか(0.0~1.0)

            float sb = 0.25F;          // 画像の青が100%のときに、どの程度加算するか(0.0~1.0)

            float ss = 1.0F;

            var matrix =

                new float[][]{

                  new float[]{rr, rg, rb, 0f, rs},

                  new float[]{gr, gg, gb, 0f, gs},

                  new float[]{br, bg, bb, 0f, bs},

                  new float[]{0f, 0f, 0f, 1, 0f},

                  new float[]{sr, sg, sb, 0f, ss}

                 };

            //ColorMatrixオブジェクトを作成する
            return new ColorMatrix(matrix);
        }

        /// <summary>
        /// Same layout with the diagonal at 0.8 and no offset, so each color channel is scaled
        /// down: 200 becomes 160, black stays black and alpha is unchanged.
        /// </summary>
        private ColorMatrix GetDarkerColorMatrix()
        {
            var rr = 0.8F;

            var rg = 0.0F;

            var rb = 0.0F;

            var rs = 0.0F;

            var gr = 0.0F;

            var gg = 0.8F;

            var gb = 0.0F;

            var gs = 0.0F;

            var br = 0.0F;

            var bg = 0.0F;

            var bb = 0.8F;

            var bs = 0.0F;

            var sr = 0.0F;          // 画像の赤が100%のときに、どの程度加算するか(0.0~1.0)

            var sg = 0.0F;          // 画像の緑が100%のときに、どの程度加算するか(0.0~1.0)

            var sb = 0.0F;          // 画像の青が100%のときに、どの程度加算するか(0.0~1.0)

            float ss = 1.0F;

            var matrix =

                new float[][]{

                  new float[]{rr, rg, rb, 0f, rs},

                  new float[]{gr, gg, gb, 0f, gs},

                  new float[]{br, bg, bb, 0f, bs},

                  new float[]{0f, 0f, 0f, 1, 0f},

                  new float[]{sr, sg, sb, 0f, ss}

                 };

            //ColorMatrixオブジェクトを作成する
            return new ColorMatrix(matrix);
        }

        /// <summary>
        /// Each column is the same weighted sum 0.299 R + 0.587 G + 0.114 B, the ITU-R BT.601 luma
        /// weights, so the three output channels are equal and the pixel turns gray; pure red (255,
        /// 0, 0) becomes about (76, 76, 76).
        /// </summary>
        private ColorMatrix GetGrayScaleMatrix()
        {
            float rr = 0.299f;

            float rg = 0.299f;

            float rb = 0.299f;
            float rs = 0;

            float gr = 0.587f;

            float gg = 0.587f;

            float gb = 0.587f;

            float gs = 0f;

            float br = 0.114f;

            float bg = 0.114f;

            float bb = 0.114f;

            float bs = 0.0f;

            float sr = 0.0f;          // 画像の赤が100%のときに、どの程度加算するか(0.0~1.0)

            float sg = 0.0f;          // 画像の緑が100%のときに、どの程度加算するか(0.0~1.0)

            float sb = 0.0f;          // 画像の青が100%のときに、どの程度加算するか(0.0~1.0)

            float ss = 1.0F;

            var matrix =

                new float[][]{

                  new float[]{rr, rg, rb, 0f, rs},

                  new float[]{gr, gg, gb, 0f, gs},

                  new float[]{br, bg, bb, 0f, bs},

                  new float[]{0f, 0f, 0f, 1, 0f},

                  new float[]{sr, sg, sb, 0f, ss}

                 };

            //ColorMatrixオブジェクトを作成する
            return new ColorMatrix(matrix);
        }

        /// <summary>
        /// Releases the container created in InitializeComponent before the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
