/*
 * Lets file list code show errors and information and ask the user a true-or-false question.
 */
namespace Cydevex.JukeDoX.FileList
{
    public interface IUserSelectionService
    {
        void ShowError(string text, string caption);
        void ShowInfomation(string text, string caption);

        bool GetUserSelection(string text, string caption);
    }
}
