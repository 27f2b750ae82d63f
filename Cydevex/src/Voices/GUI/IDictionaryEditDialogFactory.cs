/*
 * Opens the dialogs for a voice dictionary: editing the whole dictionary, a word or an entry,
 * picking file names for saving and loading, and choosing which entries to import.
 */
using System.Collections.Generic;

namespace Cydevex.Voices.GUI
{
    public interface IDictionaryEditDialogFactory
    {
        void OpenEdit(Dictionary.IVoiceDictionary d);
        void OpenEdit(Dictionary.IVoiceDictionary d, string word);
        void OpenEdit(Dictionary.IVoiceDictionary d, Dictionary.VoiceDictionaryEntry entry);

        string OpenSaveFileDialog(string defFilename);
        string OpenLoadFileDialog();

        IEnumerable<Dictionary.VoiceDictionaryEntry> SelectImport(
            IEnumerable<Dictionary.VoiceDictionaryEntry> entries, Dictionary.IVoiceDictionary dict);

    }
}
