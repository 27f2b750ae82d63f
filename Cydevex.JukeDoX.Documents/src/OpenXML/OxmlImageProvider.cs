/*
 * Hands out an embedded Open XML image as a stream, returning the wrapped image part's GetStream
 * result on every call.
 */
using DocumentFormat.OpenXml.Packaging;

namespace Cydevex.JukeDoX.Documents.OpenXML
{
    class OxmlImageProvider : IImageProvider
    {
        readonly ImagePart _imagePart;
        public OxmlImageProvider(ImagePart imagePart)
        {
            _imagePart = imagePart;
        }

        public System.IO.Stream GetImage()
        {
            return _imagePart.GetStream();
        }
    }
}
