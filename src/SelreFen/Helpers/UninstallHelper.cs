/*
 * Uninstalls every locally registered module and then, if all of them were handled, removes the
 * product's folders and registry entries. UninstallProcess drives the sequence: it can reload the
 * module list from the registry, reorders it through PrepareForUninstall, waits for three named
 * mutexes and then takes them, stops helper processes through KillCAMChildProcs and
 * SendSocketMessage, runs each module's uninstaller, and finally releases the mutexes.
 * App.LocalModules is the shared state read and reordered here. The reordering must happen before
 * the loop, because modules are uninstalled in list order.
 */
using Microsoft.Win32;
using SharedSources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;

namespace SelreFen.Helpers
{
    public class UninstallHelper
    {
        /// <summary>
        /// Pass false when App.LocalModules is already filled. With true, the list is replaced by a
        /// fresh scan of the main registry key, and that scan returns an empty list when the key is
        /// missing.
        /// </summary>
        public static void UninstallProcess(bool needLoadLocalModules = false)
        {
            Logger.Log("Started UninstallProcess", Logger.LogMessageLevel.Info);

            if (needLoadLocalModules)
            {
                Logger.Log("Get Local Modules", Logger.LogMessageLevel.Info);
                App.LocalModules = LocalModulesManager.GetLocalModules(PublicConstants.MainRegistryKey);
                Logger.Log("Local Modules count: " + App.LocalModules.Count, Logger.LogMessageLevel.Info);
            }

            // Must run before the uninstall loop, because it moves the kernel and author modules
            // to the end of the list.
            PrepareForUninstall();

            // Checks once a second until none of the three named mutexes exists, with no upper
            // limit on the wait. IsMutexOwned only tests whether a mutex exists, so this waits
            // until every holder has closed its handle.
            while (PublicConstants.CommonUtils.IsMutexOwned(PublicConstants.camMutex) ||
                PublicConstants.CommonUtils.IsMutexOwned(PublicConstants.camMutex1) ||
                PublicConstants.CommonUtils.IsMutexOwned(PublicConstants.camMutex2))

                Thread.Sleep(1000);

            //Block installing for few seconds
            Mutex mutNow = null;
            Mutex mutNow1 = null;
            Mutex mutNow2 = null;

            try
            {
                // Each mutex is created with initiallyOwned set to true so this process holds it
                // until the end of the method. If one constructor throws, the mutexes after it are
                // never created and stay null, and the release block below skips them.
                mutNow = new Mutex(true, PublicConstants.camMutex);
                mutNow1 = new Mutex(true, PublicConstants.camMutex1);
                mutNow2 = new Mutex(true, PublicConstants.camMutex2);
            }
            catch (Exception) { }

            if (PublicConstants.MainRegistryKey != null)
            {
                Logger.Log("Get TelbeRaExeFn", Logger.LogMessageLevel.Info);
                // The null-conditional operator leaves the field null when the ExecuteCommand
                // value is missing. Each access to MainRegistryKey opens a new writable handle, so
                // the check above and this read use separate handles.
                PublicConstants.DornezoCAMExeFn = PublicConstants.MainRegistryKey.GetValue("ExecuteCommand")?.ToString();
                Logger.Log("Get TelbeRaExeFn = " + PublicConstants.DornezoCAMExeFn, Logger.LogMessageLevel.Info);
            }

            Logger.Log("Kill child modules", Logger.LogMessageLevel.Info);
            KillCAMChildProcs();

            Logger.Log("Uninstall old modules: " + App.LocalModules.Count, Logger.LogMessageLevel.Info);
            int uninstalled_count = 0;


            // Entries are processed in list order. A null entry is skipped and not counted, so
            // uninstalled_count stays below the list count and the final cleanup does not run.
            foreach (var lm in App.LocalModules)
            {
                if (lm != null)
                {
                    ProcessStartInfo info = new ProcessStartInfo
                    {
                        FileName = lm.FilenameUninst
                    };

                    string dir = "";

                    try
                    {
                        dir = Path.GetDirectoryName(lm.FilenameUninst);
                    }
                    catch (Exception)
                    {
                        Logger.Log("Error unknown uninstaller for module " + lm.Name, Logger.LogMessageLevel.Info);
                    }

                    if (lm.CmdLnUninst.Contains("_?="))
                    {
                        Logger.Log("Found working directory ?= in " + lm.CmdLnUninst, Logger.LogMessageLevel.Info);

                        string arg = lm.CmdLnUninst;
                        arg = arg.Remove(arg.IndexOf("_?="));
                        arg = arg + "_?=" + dir;

                        Logger.Log("New working directory ?= in " + arg, Logger.LogMessageLevel.Info);
                        info.Arguments = arg;
                    }
                    else
                    {
                        Logger.Log("Unknown working directory ?= in " + lm.CmdLnUninst, Logger.LogMessageLevel.Info);
                        info.Arguments = lm.CmdLnUninst + " _?=" + dir;
                        Logger.Log("New working directory ?= in " + info.Arguments, Logger.LogMessageLevel.Info);
                    }

                   // Puts the quoted /VERSION switch with CamVersion in front of the other
                   // arguments, giving "/VERSION=<CamVersion>" /S _?=C:\P\mod.
                   info.Arguments = "\"/VERSION=" + PublicConstants.CamVersion + "\" " + info.Arguments;

                    using (Process process = new Process { StartInfo = info })
                    {
                        try
                        {
                            process.Start();
                            Logger.Log("Execute " + info.FileName, Logger.LogMessageLevel.Info);
                            Logger.Log("Args " + info.Arguments, Logger.LogMessageLevel.Info);

                            //Waiting for proccess execution
                            int needWait = 300000; //ms
                            int iteration = 1000; //ms

                            // With the time check, the loop waits in 1000 ms steps while needWait
                            // stays at zero or above: about 301 steps, roughly five minutes.
                            // Without it, WaitForExit blocks until the uninstaller ends, however
                            // long that takes.
                            if (lm.NeedCheckUninstallTime())
                            {
                                while (needWait >= 0 && !process.HasExited)
                                {
                                    process.WaitForExit(iteration);
                                    needWait -= iteration;
                                }
                            }
                            else
                            {
                                process.WaitForExit();
                            }

                            if (!process.HasExited)
                            {
                                //kill process if time has come
                                process.Kill();
                            }

                            // The exit code is never read, so the module's registry info is
                            // deleted even when the uninstaller was killed or failed.
                            RegistryHelper.DeleteComponentInfo(lm);
                            uninstalled_count++;


                            Logger.Log("Uninstalled module: " + lm.Name, Logger.LogMessageLevel.Info);
                        }
                        catch (Exception e)
                        {
                            Logger.Log("Failed Uninstall: " + e.Message, Logger.LogMessageLevel.Info);
                            // A failure to start still counts as handled, so the folder and
                            // registry cleanup below can still run.
                            uninstalled_count++;
                        }
                    }
                }
            }

            try
            {
                // Cleanup runs only when every list entry was counted. Its three steps run in
                // order, and an exception in one skips the rest. The error is logged with the main
                // key path, whichever step failed.
                if (uninstalled_count == App.LocalModules.Count)
                {
                    Logger.Log("Successfully Uninstalled all modules", Logger.LogMessageLevel.Info);
                    Logger.Log("Clean folders/files", Logger.LogMessageLevel.Info);

                    SelreFen.Models.Cleaner.FolderCleaner.StartClean();
                    Logger.Log("Delete main registry", Logger.LogMessageLevel.Info);
                    RegistryHelper.DeleteMainRegistry();
                    Logger.Log("Delete uninstall reg key", Logger.LogMessageLevel.Info);
                    RegistryHelper.DeleteUninstallInfo();
                }
            }
            catch (Exception e)
            {
                Logger.Log("Delete main registry " + PublicConstants.MainRegkey + " error: " + e.Message, Logger.LogMessageLevel.Info);
            }

            try
            {
                // ReleaseMutex throws if this thread does not own the mutex. The single catch then
                // skips releasing any mutex after it.
                if (mutNow != null)
                {
                    Logger.Log("Release mutex", Logger.LogMessageLevel.Info);
                    mutNow.ReleaseMutex();
                    mutNow.Close();
                }
                if (mutNow1 != null)
                {
                    Logger.Log("Release mutex vista", Logger.LogMessageLevel.Info);
                    mutNow1.ReleaseMutex();
                    mutNow1.Close();
                }
                if (mutNow2!=null)
                {
                    Logger.Log("Release mutex vista 2", Logger.LogMessageLevel.Info);
                    mutNow2.ReleaseMutex();
                    mutNow2.Close();
                }
            }
            catch (Exception ex)
            {Logger.Error(ex);}
        }


        /// <summary>
        /// Stops helper processes in a fixed order: first every process with either of the two
        /// manager names, then a "close" message over TCP port 9091, then each javaw process whose
        /// executable path contains ExeName. A failed kill is logged and the loop continues.
        /// </summary>
        private static void KillCAMChildProcs()
        {
            Logger.Log("Find and kill ContainerManager.exe", Logger.LogMessageLevel.Info);

            foreach (var p in Process.GetProcessesByName("ContainerManager"))
            {
                try
                {
                    p.Kill();
                    Logger.Log("kill ContainerManager", Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Log("Failed to kill ContainerManager: " + e.Message, Logger.LogMessageLevel.Info);
                }
            }

            Logger.Log("Find and kill SCContainerManager.exe", Logger.LogMessageLevel.Info);

            foreach (var p in Process.GetProcessesByName("SCContainerManager"))
            {
                try
                {
                    p.Kill();
                    Logger.Log("kill SCContainerManager", Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Log("Failed to kill SCContainerManager: " + e.Message, Logger.LogMessageLevel.Info);
                }
            }

            SendSocketMessage(9091, "close");

            foreach (var p in Process.GetProcessesByName("javaw"))
            {
                try
                {
                    string fn = p.MainModule.FileName;

                    string exeName = "TelbeRa";
                    if (PublicConstants.ExeName != null)
                    {
                        exeName = PublicConstants.ExeName;
                    }

                    // The match is a case-insensitive substring test on the full path. When
                    // ExeName is null, the built-in default name is used instead.
                    if (fn.ToLower().Contains(exeName.ToLower()))
                    {
                        p.Kill();
                        Logger.Log("kill javaw", Logger.LogMessageLevel.Info);
                    }
                }
                catch (Exception e)
                {
                    Logger.Log("Failed to kill ContainerManager: " + e.Message, Logger.LogMessageLevel.Info);
                }
            }
        }

        /// <summary>
        /// Resolves the host's own name and connects to the first address DNS returns, which may be
        /// IPv4 or IPv6. Connection and socket errors are ignored and other errors are logged. The
        /// outer catch swallows name-resolution failures, including an empty address list, so the
        /// caller never sees an exception.
        /// </summary>
        private static void SendSocketMessage(int port, string message)
        {
            try
            {
                IPAddress ipAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0];
                IPEndPoint remoteEP = new IPEndPoint(ipAddress, port);

                // Create a TCP/IP  socket.
                using (Socket sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {

                    // Connect the socket to the remote endpoint. Catch any errors.
                    try
                    {
                        sender.Connect(remoteEP);

                        // Encode the data string into a byte array.

                        byte[] msg = Encoding.UTF8.GetBytes(message);

                        // Send the data through the socket.
                        sender.Send(msg);

                        msg = Encoding.UTF8.GetBytes("");
                        sender.Send(msg);
                        sender.Send(msg);

                        //Let server know we're done
                        sender.Shutdown(SocketShutdown.Both);
                        sender.Close();
                    }
                    catch (ArgumentNullException) { }
                    catch (SocketException) { }
                    catch (Exception e2)
                    {
                        Logger.Error(e2);
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves kernel and then author to the end of App.LocalModules. For [kernel, a, author, b]
        /// the result is [a, b, kernel, author], so author is uninstalled last. Errors are only
        /// logged.
        /// </summary>
        private static void PrepareForUninstall()
        {
            try
            {
                LocalModule kernel = App.GetLocalModuleByName("kernel");
                LocalModule author = App.GetLocalModuleByName("author");

                if (kernel != null)
                {
                    App.LocalModules.Remove(kernel);
                    App.LocalModules.Add(kernel);
                }

                if (author != null)
                {
                    App.LocalModules.Remove(author);
                    App.LocalModules.Add(author);
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
