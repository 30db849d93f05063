namespace EvreRix.Models.SCModifier
{
    /// <summary>
    /// The names are also the HEADER keys that hold each kind's section count.
    /// </summary>
    public enum SectionType
    {
        ExtractFileSections,
        MoveSections,
        DeleteSections,
        OpenAccessSections,
        RegisterSections,
        SetLanguageSection,
        MakeLicenceSection
    }

    public class Section
    {
        public SectionType type;
        public int secCount;

        public Section(SectionType type)
        {
            this.type = type;
        }
    }
}
