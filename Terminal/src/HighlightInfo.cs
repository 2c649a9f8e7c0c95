/*
 * Bundles three public integer fields describing a word span; as a struct, it is copied by value.
 */
namespace Terminal
{
    public struct HighlightInfo
    {
        public int wordStart;
        public int wordEnd;
        public int wordLength;
    }
}
