/*
 * Lets the user review imported dictionary entries before they are applied. Filter resets the
 * shared import view model with the incoming entries, shows the filter window and then returns the
 * view model's Result. ImportLogic pairs each imported entry with the current dictionary's entry
 * for the same word.
 */
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Nuance.UserDictionary;
using System.Collections.Generic;
using System.Linq;
using Cydevex.Voices.Nuance.GUI.ViewModel;
using Cydevex.Voices.Nuance.GUI.View;

namespace Cydevex.Voices.Nuance.GUI.Model
{
    public class ImportFilter : IImportFilter
    {
        public IEnumerable<VoiceDictionaryEntry> Filter(IEnumerable<VoiceDictionaryEntry> source)
        {
            var vml = new ViewModelLocator();
            var vm = vml.ImportFilterViewModel;
            vm.Reset(source);
            var dialog = new ImportFilterView();
            dialog.ShowDialog();
            return vm.Result;
        }
    }

    public static class ImportLogic
    {
        internal static IEnumerable<ImportEntry> CreateEntries(NuanceDictionaryManager d, IEnumerable<VoiceDictionaryEntry> es)
        {
            // Lazy: each dictionary lookup happens only when the result is enumerated.
            return es.Select(e => CreateEntry(d, e));
        }

        private static ImportEntry CreateEntry(NuanceDictionaryManager d, VoiceDictionaryEntry imported)
        {
            var current = d.Dictionary.Get(imported.Word);
            return new ImportEntry(imported, current);
        }
    }
}
