/*
 * One shared empty image-provider list that DocumentText uses when no images are given.
 */
namespace Cydevex.JukeDoX.Documents
{
    internal static class ImageProviders {
        public static System.Collections.Generic.IList<IImageProvider> Empty {get;} = new System.Collections.Generic.List<IImageProvider>();
    }
}
