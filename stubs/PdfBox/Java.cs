// Stand-in for the Java class library parts that IKVM brings with PDFBox (java.io, java.lang,
// java.util, java.awt, javax.imageio, ikvm.lang): only the members that JukeDoX's PDF reader calls.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace java.io
{
    /// <summary>A file path, as PDDocument.load takes it.</summary>
    public class File
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        internal string Path { get; }
    }

    public abstract class OutputStream
    {
        public abstract void write(byte[] b, int off, int len);
    }

    /// <summary>Collects written bytes in memory.</summary>
    public class ByteArrayOutputStream : OutputStream
    {
        private readonly MemoryStream buffer = new MemoryStream();

        public override void write(byte[] b, int off, int len)
        {
            buffer.Write(b, off, len);
        }

        public byte[] toByteArray()
        {
            return buffer.ToArray();
        }
    }
}

namespace java.lang
{
    public interface Iterable
    {
        java.util.Iterator iterator();
    }
}

namespace java.util
{
    public interface Iterator
    {
        bool hasNext();
        object next();
    }

    /// <summary>A Java Iterable over a .NET sequence.</summary>
    internal class ListIterable : java.lang.Iterable
    {
        private readonly IEnumerable items;

        public ListIterable(IEnumerable items)
        {
            this.items = items;
        }

        public Iterator iterator()
        {
            return new EnumeratorIterator(items.GetEnumerator());
        }

        private class EnumeratorIterator : Iterator
        {
            private readonly IEnumerator e;
            private bool? ahead;

            public EnumeratorIterator(IEnumerator e)
            {
                this.e = e;
            }

            public bool hasNext()
            {
                if (ahead == null)
                {
                    ahead = e.MoveNext();
                }
                return ahead.Value;
            }

            public object next()
            {
                if (!hasNext())
                {
                    throw new System.InvalidOperationException("no more elements");
                }
                ahead = null;
                return e.Current;
            }
        }
    }
}

namespace ikvm.lang
{
    /// <summary>Walks a Java Iterable as a .NET enumerator.</summary>
    public class IterableEnumerator : IEnumerator
    {
        private readonly java.lang.Iterable iterable;
        private java.util.Iterator it;

        public IterableEnumerator(java.lang.Iterable iterable)
        {
            this.iterable = iterable;
            it = iterable.iterator();
        }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (!it.hasNext())
            {
                return false;
            }
            Current = it.next();
            return true;
        }

        public void Reset()
        {
            it = iterable.iterator();
            Current = null;
        }
    }
}

namespace java.awt.geom
{
    /// <summary>A rectangle in page space with y growing downwards, as PDFBox regions use.</summary>
    public abstract class Rectangle2D
    {
        public abstract double getX();
        public abstract double getY();
        public abstract double getWidth();
        public abstract double getHeight();

        public bool contains(double x, double y)
        {
            return x >= getX() && y >= getY() && x < getX() + getWidth() && y < getY() + getHeight();
        }

        public class Float : Rectangle2D
        {
            public float x;
            public float y;
            public float width;
            public float height;

            public Float(float x, float y, float w, float h)
            {
                this.x = x;
                this.y = y;
                width = w;
                height = h;
            }

            public override double getX() => x;
            public override double getY() => y;
            public override double getWidth() => width;
            public override double getHeight() => height;
        }
    }
}

namespace java.awt.image
{
    /// <summary>An image kept as the encoded bytes (PNG, JPEG...) that System.Drawing can read.</summary>
    public class BufferedImage
    {
        internal BufferedImage(byte[] encoded)
        {
            Encoded = encoded;
        }

        internal byte[] Encoded { get; }
    }
}

namespace javax.imageio
{
    /// <summary>Encodes images through System.Drawing.</summary>
    public static class ImageIO
    {
        /// <summary>Nothing is cached on disk here, so there is nothing to switch.</summary>
        public static void setUseCache(bool useCache)
        {
        }

        /// <summary>
        /// Writes the image in the named format ("jpg", "jpeg", "png", "bmp", "gif"); false when
        /// there is no writer for the name.
        /// </summary>
        public static bool write(java.awt.image.BufferedImage im, string formatName, java.io.OutputStream output)
        {
            System.Drawing.Imaging.ImageFormat format;
            switch (formatName.ToLowerInvariant())
            {
                case "jpg":
                case "jpeg":
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case "png":
                    format = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case "bmp":
                    format = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case "gif":
                    format = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                default:
                    return false;
            }
            using (var input = new MemoryStream(im.Encoded))
            using (var img = System.Drawing.Image.FromStream(input))
            using (var ms = new MemoryStream())
            {
                img.Save(ms, format);
                var bytes = ms.ToArray();
                output.write(bytes, 0, bytes.Length);
            }
            return true;
        }
    }
}
