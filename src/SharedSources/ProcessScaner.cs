using System;
using System.Diagnostics;
using System.IO;

namespace SharedSources
{
    public class ProcessScaner
    {
        /// <summary>
        /// Checks the id against a snapshot of all processes. Ids can be reused, so true only means
        /// some process has that id now.
        /// </summary>
        public static bool IsProcessWorking(int wantedID)
        {
            var localProc = Process.GetProcesses();

            foreach (var proc in localProc)
            {
                if (proc.Id == wantedID)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool CamIsLaunched(string camExeFn)
        {
            if (camExeFn == null || camExeFn.Length == 0)
                return false;

            //возвращаемое значение
            string path = Path.GetDirectoryName(camExeFn);
            // A process is matched by file name, ignoring case, plus a directory prefix.
            // C:\App\x.exe therefore also matches a running C:\App2\x.exe.
            string pname = Path.GetFileNameWithoutExtension(camExeFn).ToLower();
            bool result = false;

            //перебор процессов с таким же именем
            foreach (Process p in Process.GetProcessesByName(pname))
            {
                //если смогли получить путь к модулю процесса и это та же программа
                try
                {
                    if (p.MainModule.FileName.StartsWith(path, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = true;
                        break;
                    }
                }
                catch (Exception)
                {
                    // A process whose module cannot be read (another user, elevated, other
                    // bitness) is not the same program as far as this check can tell.
                }
                finally
                {
                    p.Dispose();
                }
            }

            return result;
        }
    }
}
