/*
 * Converts between build-channel enum values and the lowercase strings stored in the SelectedBuild
 * registry value. Parsing accepts four spellings for the release-candidate channel and falls back
 * to Release for anything unrecognised. Formatting always emits release_cadidat, one of the
 * accepted spellings, so a written value parses back to the same enum.
 */
namespace SharedSources
{
    public class Builds
    {
        public enum Types
        {
            Old,
            Night,
            Release,
            Release_Cadidat,
        }

        public static Types GetBuildByString(string value)
        {
            // Matching is case-sensitive, so "Night" or an unknown string returns Release through
            // the default branch.
            switch (value)
            {
                case "old":
                    return Types.Old;
                case "night":
                    return Types.Night;
                case "release":
                    return Types.Release;

                case "release_cadidat":
                case "release_cadidate":
                case "release_candidat":
                case "release_candidate":
                    return Types.Release_Cadidat;
                default:
                    return Types.Release;
            }
        }

        public static string[] GetRCStringNames()
        {
            return new string[] { "release_cadidat", "release_cadidate", "release_candidat", "release_candidate" };
        }

        public static string GetStringValueByBuild(Types value)
        {
            switch (value)
            {
                case Types.Old:
                    return "old";
                case Types.Night:
                    return "night";
                case Types.Release:
                    return "release";
                case Types.Release_Cadidat:
                    return "release_cadidat";
                default:
                    return "release";
            }
        }
    }
}
