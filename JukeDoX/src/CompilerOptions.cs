namespace Cydevex.JukeDoX
{
    static class CompilerOptions
    {
        public static bool IsEvaluation()
        {
#if EVALUATION
            return true;
#else
            return false;
#endif
        }

        public static bool IsDebug()
        {
#if DEBUG
            return true;
#else
            return false;
#endif
        }

        public static bool IsRelease()
        {
#if RELEASE
            return true;
#else
            return false;
#endif
        }
    }
}
