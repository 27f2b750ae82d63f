/*
 * Storage contract shared by the file and registry backends.
 */
namespace Cydevex.Activation.IO
{
    internal interface IActivationIO
    {
        ActivationData Load();
        bool Save(ActivationData data);
        bool Delete();
    }
}
