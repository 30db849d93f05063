// Stand-in for the Windows Script Host object model (IWshRuntimeLibrary), a COM library of the
// Windows shell that this machine lacks: plain declarations of the members the installer calls
// to put a shortcut on the desktop. The shell object itself comes from Windows at run time.
namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        IWshCollection SpecialFolders { get; }

        object CreateShortcut(string PathLink);
    }

    public interface IWshCollection
    {
        object Item(ref object Index);
    }

    public interface IWshShortcut
    {
        string Description { get; set; }

        string WorkingDirectory { get; set; }

        string TargetPath { get; set; }

        void Save();
    }
}
