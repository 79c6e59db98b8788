// The hidden strings of this program are not part of this source, so each entry yields its own name.
namespace StringData
{
    /// <summary>
    /// The class has no fields or state, so any accessor can be called from any thread, in any
    /// order, and gives the same value each time.
    /// </summary>
    public static class StringTable
    {
        /// <summary>
        /// nameof is turned into a constant string when the code is compiled, so this returns the
        /// one-character text of its own identifier. Renaming the method changes what it returns.
        /// </summary>
        public static string 괦() => nameof(괦);
        public static string 굤() => nameof(굤);
        public static string 괷() => nameof(괷);
        public static string 굑() => nameof(굑);
        public static string 괢() => nameof(괢);
        public static string 괈() => nameof(괈);
        public static string 굡() => nameof(굡);
        public static string 광() => nameof(광);
        public static string 괖() => nameof(괖);
        public static string 괪() => nameof(괪);
        public static string 군() => nameof(군);
        public static string 괓() => nameof(괓);
        public static string 괸() => nameof(괸);
        public static string 굴() => nameof(굴);
        public static string 괆() => nameof(괆);
        /// <summary>
        /// The result is a string literal, which .NET interns, so repeated calls return the same
        /// instance and allocate nothing.
        /// </summary>
        public static string 굁() => nameof(굁);
        public static string 굶() => nameof(굶);
        public static string 괘() => nameof(괘);
        public static string 괼() => nameof(괼);
        public static string 굝() => nameof(굝);
        public static string 괺() => nameof(괺);
        public static string 굧() => nameof(굧);
        public static string 굋() => nameof(굋);
        public static string 괝() => nameof(괝);
        public static string 괤() => nameof(괤);
        public static string 괗() => nameof(괗);
        public static string 괳() => nameof(괳);
        public static string 굚() => nameof(굚);
        public static string 괭() => nameof(괭);
        public static string 괞() => nameof(괞);
        public static string 괔() => nameof(괔);
        /// <summary>
        /// Like every entry above it, this returns a single character. No two entries return equal
        /// strings, since their identifiers differ.
        /// </summary>
        public static string 굱() => nameof(굱);
    }
}
