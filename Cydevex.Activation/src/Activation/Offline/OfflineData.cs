/*
 * Plain holder for an offline ID and serial string.
 */
namespace Cydevex.Activation.Offline
{
    public class OfflineData
    {
        public string ID { get; set; }
        public string Serial { get; set; }
    }
}
