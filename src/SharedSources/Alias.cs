/*
 * Pairs a name with a path; GetPath returns the stored path, except INSTALLDIR resolves to
 * PublicConstants.InstallationFolder at call time.
 */
namespace SharedSources
{
    public class Alias
    {
        public string name = "";
        private string path = "";

        public Alias(string name, string path)
        {
            this.name = name;
            this.path = path;
        }
        public string GetPath()
        {
            if (name.Equals("INSTALLDIR")) return PublicConstants.InstallationFolder;
            return path;
        }
    }
}
