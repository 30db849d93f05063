using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls;
using SharedSources;
using SharpVectors.Converters;
using EvreRix.Helpers;
using EvreRix.Helpers.FileSystem;
using EvreRix.Helpers.Modules;
using EvreRix.Helpers.View;
using EvreRix.Models;
using EvreRix.Models.Slider;
using EvreRix.ServiceReference;
using EvreRix.View;

namespace EvreRix.Pages
{
    public class Install: Page, IComponentConnector, IStyleConnector
    {
        private bool NeedInstallModules;

        public bool NeedUninstall;

        public bool CancelPressed;

        public bool InstallProcessWorking;

        private int CurInstalledModules;

        private int TotalModulesCountToInstall;

        public bool InstallRCModules;

        public bool CreatingOfflineInstallerCompleted = true;

        public bool CreatingOfflineInstallerCanceled;

        private readonly SynchronizedCollection<RemoteModule> ModulesToInstall = new SynchronizedCollection<RemoteModule>();

        public static CustomSlider customSlider = new CustomSlider();

        internal Image SliderPng;

        internal SvgViewbox SliderSvg;

        internal Grid DiscardChangesCompleted;

        internal Button btnClose;

        internal Grid DiscardCreatingDistrGrid;

        internal TextBlock completedLabel;

        internal Button btnCloseAfterCancel;

        internal Grid InstallCompletedGrid;

        internal TextBlock installCompletedLabel;

        internal Button btnRunCam;

        internal Grid UninsGrid;

        internal TextBlock longProcessLabel;

        internal Grid InstallGrid;

        internal TextBlock downloadingStateLabel;

        internal MetroProgressBar downloadingPBar;

        internal TextBlock installingStateLabel;

        internal MetroProgressBar installingPBar;

        internal Grid closeCAMGrid;

        internal TextBlock closeCAMLabel;

        internal ListView sliderSelector;

        internal TextBlock SliderHeader;

        internal TextBlock SliderText;

        internal TextBlock readMoreLink;

        internal Hyperlink readMoreHyperLink;

        private bool _contentLoaded;

        public Install()
        {
            InitializeComponent();
            readMoreLink.Visibility = (App.HaveInternetConnection ? Visibility.Visible : Visibility.Hidden);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            sliderSelector.ItemsSource = customSlider.Slides;
            customSlider.CurrentSlide = 0;
            customSlider.SetTimerEventHander(TimerImageChange_Tick);
            customSlider.StartTimer();
            PlaySlideShow();
            App.MainAppWindow.SetButtonCancelVisible();
            StartInstallTask();
        }

        public void StartInstallTask()
        {
            if (App.CreationModeEnabled)
            {
                installingStateLabel.Visibility = Visibility.Hidden;
                installingPBar.Visibility = Visibility.Hidden;
                Task.Factory.StartNew(delegate
                {
                    DownloadProcess();
                });
            }
            else
            {
                Task.Factory.StartNew(delegate
                {
                    Logger.Log("Check for runned WelvaRix");
                    if (!App.SilentMode && !App.CreationModeEnabled && ProcessScaner.CamIsLaunched(RegistryHelper.GetCAMExeFileName()))
                    {
                        ShowCloseCAMGrid();
                        App.TaskBarInfo.ShowPauseInstall();
                        while (ProcessScaner.CamIsLaunched(RegistryHelper.GetCAMExeFileName()))
                        {
                            Thread.Sleep(1000);
                        }
                        HideCloseCAMGrid();
                    }
                    if (NeedUninstall)
                    {
                        if (!App.SilentMode)
                        {
                            ShowUninsGrid();
                        }
                        StartUninstallProcess();
                    }
                    DownloadProcess();
                });
            }
        }

        public void DownloadProcess()
        {
            Mutex mainMutex = null;
            Mutex mutex1 = null;
            Mutex mutex2 = null;
            ShowInstallGrid();
            if (InstallRCModules && App.RCModules.Count > 0)
            {
                App.RemoteModules.Clear();
                App.RemoteModules.AddRange(App.RCModules);
            }
            var isDownloading = false;
            var errorInDownload = false;
            var allBytesToDownload = 0L;
            var curBytesDownloaded = 0L;
            var lastBytesReceived = 0L;
            if (!Directory.Exists(PublicConstants.InstallationFolder))
            {
                Directory.CreateDirectory(PublicConstants.InstallationFolder);
            }
            if (App.CreationModeEnabled)
            {
                CreatingOfflineInstallerCompleted = false;
                NeedInstallModules = false;
                allBytesToDownload = App.RequiredSize;
                if (Directory.Exists(RemoteModulesManager.OfflineInstallerTempFolder))
                {
                    PublicConstants.InstallationFolder += "\\Modules";
                    if (!Directory.Exists(PublicConstants.InstallationFolder))
                    {
                        Directory.CreateDirectory(PublicConstants.InstallationFolder);
                    }
                    FilesDirectoryHelper.CopyFilesRecursively(Directory.GetParent(RemoteModulesManager.OfflineInstallerTempFolder).FullName, PublicConstants.InstallationFolder);
                    SCModifierHelper.SetModifyPermissionsToUsers(PublicConstants.InstallationFolder);
                }
            }
            else
            {
                NeedInstallModules = true;
                allBytesToDownload = RemoteModulesManager.GetTotalBytesToDownload(App.RemoteModules);
                Logger.Log("Install new modules: " + App.RemoteModules.Count);
                PrepareForInstall(App.OfflineInstall);
                RegistryHelper.WriteInstallInfo();
                while (PublicConstants.CommonUtils.IsMutexOwned(PublicConstants.camMutex) || PublicConstants.CommonUtils.IsMutexOwned(PublicConstants.camMutex1) || PublicConstants.CommonUtils.IsMutexOwned(PublicConstants.camMutex2))
                {
                    Thread.Sleep(1000);
                }
                try
                {
                    mainMutex = new Mutex(true, PublicConstants.camMutex);
                    mutex1 = new Mutex(true, PublicConstants.camMutex1);
                    mutex2 = new Mutex(true, PublicConstants.camMutex2);
                }
                catch (Exception)
                {
                }
                InstallProcess();
            }
            if (App.OfflineInstall)
            {
                TotalModulesCountToInstall = App.GetTotalModulesCountToInstall(App.OfflineModules);
                SwitchDownloadPBarEnabled(Value: false);
                ChangeDownloadProgress(double.MaxValue, smooth: false);
                ChangeDownloadProgressLabel(Localizer.Properties.Strings.MsgOfflineModulesChecked);
                foreach (var offlineModule in App.OfflineModules)
                {
                    if (File.Exists(offlineModule.Filename) && offlineModule.NeedInstall)
                    {
                        Logger.Log("Found " + offlineModule.Filename);
                        Logger.Log("Check md5 " + offlineModule.Filename);
                        if (offlineModule.IsValidMD5())
                        {
                            Logger.Log("MD5 is valid ");
                            ModulesToInstall.Add(offlineModule);
                        }
                        else
                        {
                            Logger.Log("Skip install module: " + offlineModule.Name);
                            TotalModulesCountToInstall--;
                        }
                    }
                    else if (offlineModule.NeedInstall)
                    {
                        Logger.Log("Skip install module: " + offlineModule.Name);
                        TotalModulesCountToInstall--;
                    }
                }
            }
            else
            {
                TotalModulesCountToInstall = App.GetTotalModulesCountToInstall(App.RemoteModules);
                SwitchDownloadPBarEnabled(Value: true);
                ChangeDownloadProgressLabel("Init");
                foreach (var curRm in App.RemoteModules)
                {
                    if (curRm.NeedInstall)
                    {
                        if (CancelPressed)
                        {
                            ModulesToInstall.Clear();
                            break;
                        }
                        var wcl = new WebClient();
                        wcl.DownloadProgressChanged += delegate (object s, DownloadProgressChangedEventArgs e)
                        {
                            App.MainAppWindow.HideErrorInForm();
                            if (CancelPressed)
                            {
                                NeedInstallModules = false;
                                wcl.CancelAsync();
                            }
                            curBytesDownloaded += Math.Abs(e.BytesReceived - lastBytesReceived);
                            lastBytesReceived = e.BytesReceived;
                            var percent = 0.0;
                            if (allBytesToDownload > 0)
                            {
                                percent = curBytesDownloaded * 100.0 / allBytesToDownload;
                                if (percent > 100.0)
                                {
                                    percent = 100.0;
                                }
                            }
                            App.TaskBarInfo.ChangeDownloadProgress(percent);
                            ChangeDownloadProgress(percent, smooth: false);
                            double downloadedGb = curBytesDownloaded / 1024f / 1024f / 1024f;
                            double totalGb = allBytesToDownload / 1024f / 1024f / 1024f;
                            if (downloadedGb > totalGb)
                            {
                                downloadedGb = totalGb;
                            }
                            ChangeDownloadProgressLabel(ConvertNumberPercentReservedName(Localizer.Properties.Strings.MsgDownloadingOf, downloadedGb.ToString("0.00") + " " + Localizer.Properties.Strings.LabelGbyte) + " " + totalGb.ToString("0.00") + " " + Localizer.Properties.Strings.LabelGbyte);
                        };
                        wcl.DownloadFileCompleted += delegate (object s, AsyncCompletedEventArgs e)
                        {
                            if (e.Error != null)
                            {
                                errorInDownload = true;
                                Logger.Log("Error download " + curRm.Name + ". Error message: " + e.Error.Message);
                            }
                            else
                            {
                                App.MainAppWindow.HideErrorInForm();
                                errorInDownload = false;
                                isDownloading = false;
                                lastBytesReceived = 0L;
                            }
                        };
                        var moduleFolder = "";
                        if (App.CreationModeEnabled)
                        {
                            moduleFolder = Path.GetDirectoryName(PublicConstants.InstallationFolder + "\\" + curRm.Filename);
                            if (!Directory.Exists(moduleFolder))
                            {
                                Directory.CreateDirectory(moduleFolder);
                                Logger.Log("Created: " + moduleFolder);
                            }
                        }
                        else
                        {
                            moduleFolder = PublicConstants.TempFolder + "\\" + curRm.Name;
                            if (Directory.Exists(moduleFolder))
                            {
                                Directory.Delete(moduleFolder, recursive: true);
                                Logger.Log("Deleted: " + moduleFolder);
                            }
                            Directory.CreateDirectory(moduleFolder);
                            App.FoldersToDeletion.Add(moduleFolder);
                            Logger.Log("Created: " + moduleFolder);
                        }
                        var fileName = moduleFolder + "\\" + curRm.Name + ".exe";
                        var fileNameX64 = "";
                        var targetFiles = new string[1] { fileName };
                        if (App.CreationModeEnabled)
                        {
                            fileName = PublicConstants.InstallationFolder + "\\" + curRm.Filename;
                            if (curRm.FilenameX64 != null && curRm.FilenameX64.Length > 0)
                            {
                                fileNameX64 = PublicConstants.InstallationFolder + "\\" + curRm.FilenameX64;
                                targetFiles = new string[2] { fileName, fileNameX64 };
                            }
                            else
                            {
                                targetFiles = new string[1] { fileName };
                            }
                        }
                        foreach (var targetFile in targetFiles)
                        {
                            if (targetFile == null || targetFile.Length == 0)
                            {
                                continue;
                            }
                            var done = false;
                            var urls = (targetFiles.Length == 2 && targetFile.Equals(targetFiles[1])) ? curRm.UrlsX64 : curRm.Urls;
                            string url = null;
                            var attempts = 0;
                            while (!done)
                            {
                                // Each link gets three tries; then the module is skipped.
                                if (attempts++ == urls.Count * 3)
                                {
                                    Logger.Log("Skip install module: " + curRm.Name);
                                    TotalModulesCountToInstall--;
                                    break;
                                }
                                foreach (var candidate in urls)
                                {
                                    if (candidate != url)
                                    {
                                        url = candidate;
                                        break;
                                    }
                                }
                                if (url == null)
                                {
                                    continue;
                                }
                                if (!url.Contains("builder.office.example") || App.InsideDornezoTechOffice)
                                {
                                    string tempLink = null;
                                    if (url.Contains("http://") || url.Contains("https://"))
                                    {
                                        try
                                        {
                                            Logger.Log("Download " + url + " to " + targetFile);
                                            isDownloading = true;
                                            errorInDownload = false;
                                            wcl.DownloadFileAsync(new Uri(url), targetFile);
                                            while (isDownloading && !CancelPressed)
                                            {
                                                if (errorInDownload)
                                                {
                                                    Thread.Sleep(5000);
                                                    Logger.Log("restart download");
                                                    break;
                                                }
                                                Thread.Sleep(100);
                                            }
                                            if (errorInDownload)
                                            {
                                                continue;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Log("Failed " + ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            var linkParts = url.Split('/');
                                            var installationModule = new InstallationModule
                                            {
                                                architecture = "",
                                                container = PublicConstants.ContainerName,
                                                versionsFolder = PublicConstants.VersionsFolder,
                                                version = "",
                                                timestamp = "",
                                                status = linkParts[2],
                                                moduleName = linkParts[1],
                                                fileName = linkParts[3],
                                                dealerId = linkParts[0]
                                            };
                                            Logger.Log("Generating temp link " + installationModule.moduleName + " " + installationModule.fileName);
                                            tempLink = RemoteModulesManager.DornezoSoapService.getModuleLink(installationModule, RemoteModulesManager.ClientInfo);
                                            Logger.Log("Got temp link " + tempLink);
                                            if (tempLink != null && tempLink.Length > 0 && tempLink.ToLower().StartsWith("http"))
                                            {
                                                Logger.Log("Download " + tempLink + " to " + targetFile);
                                                isDownloading = true;
                                                errorInDownload = false;
                                                wcl.DownloadFileAsync(new Uri(tempLink), targetFile);
                                                while (isDownloading && !CancelPressed)
                                                {
                                                    if (errorInDownload)
                                                    {
                                                        Thread.Sleep(5000);
                                                        Logger.Log("restart download");
                                                        break;
                                                    }
                                                    Thread.Sleep(100);
                                                }
                                                if (errorInDownload)
                                                {
                                                    url = null;
                                                    continue;
                                                }
                                            }
                                            else if (tempLink.ToLower().Contains("file not found"))
                                            {
                                                Logger.Log(tempLink + " : " + curRm.Name, Logger.LogMessageLevel.Error);
                                                Logger.Log("Skip install module: " + curRm.Name);
                                                done = true;
                                                TotalModulesCountToInstall--;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Log("Failed " + ex.Message);
                                        }
                                    }
                                    if (tempLink != null)
                                    {
                                        Logger.Log("Delete temp link " + tempLink);
                                        RemoteModulesManager.DornezoSoapService.deleteLink(tempLink, RemoteModulesManager.ClientInfo);
                                    }
                                    Logger.Log("Search " + targetFile);
                                    if (File.Exists(targetFile))
                                    {
                                        done = true;
                                        Logger.Log("Found " + targetFile);
                                        curRm.Filename = targetFile;
                                        Logger.Log("Check md5 " + targetFile);
                                        if (!App.CreationModeEnabled)
                                        {
                                            if (curRm.IsValidMD5())
                                            {
                                                Logger.Log("MD5 is valid ");
                                                ModulesToInstall.Add(curRm);
                                            }
                                            else
                                            {
                                                Logger.Log("Skip install module: " + curRm.Name);
                                                TotalModulesCountToInstall--;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        wcl.Dispose();
                    }
                }
                ChangeDownloadProgress(double.MaxValue);
                ChangeDownloadProgressLabel(Localizer.Properties.Strings.LabelFinishedDownloadingModules);
            }
            if (!App.CreationModeEnabled)
            {
                // The mutexes are held until the modules still queued are installed.
                while (InstallProcessWorking || (NeedInstallModules && ModulesToInstall.Count > 0))
                {
                    Thread.Sleep(100);
                }
                try
                {
                    if (mainMutex != null)
                    {
                        mainMutex.ReleaseMutex();
                        mainMutex.Close();
                    }
                    if (mutex2 != null)
                    {
                        mutex2.ReleaseMutex();
                        mutex2.Close();
                    }
                    if (mutex1 != null)
                    {
                        mutex1.ReleaseMutex();
                        mutex1.Close();
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                if (CancelPressed)
                {
                    try
                    {
                        Directory.Delete(Directory.GetParent(PublicConstants.InstallationFolder).FullName, recursive: true);
                        CancelPressed = false;
                    }
                    catch (Exception ex)
                    {
                        App.ExceptErrorDebug(ex);
                    }
                    ShowCompletedCancelCreatingDist();
                    return;
                }
                try
                {
                    var exeName = Path.GetFileName(Assembly.GetEntryAssembly().Location);
                    File.Copy(Assembly.GetEntryAssembly().Location, $"{Directory.GetParent(PublicConstants.InstallationFolder)}\\{exeName}");
                }
                catch (Exception ex)
                {
                    App.ExceptErrorDebug(ex);
                }
                CreatingOfflineInstallerCompleted = true;
                Logger.Log("All modules downloaded");
                ShowInstallCompletedGrid();
            }
        }

        private void InstallProcess()
        {
            if (!App.SilentMode)
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    installingPBar.Maximum = App.RequiredSize / 1000.0;
                }));
            }
            var currentMaxInstallProgress = 0.0;
            var currentInstallProgress = 0.0;
            Task.Factory.StartNew(delegate
            {
                while (NeedInstallModules)
                {
                    Thread.Sleep(100);
                    if (ModulesToInstall.Count <= 0)
                    {
                        continue;
                    }
                    InstallProcessWorking = true;
                    var remoteModule = ModulesToInstall[0];
                    var processStartInfo = new ProcessStartInfo
                    {
                        FileName = remoteModule.Filename,
                        Arguments = RegistryHelper.GetCommandLine(PublicConstants.InstallationFolder),
                        UseShellExecute = false,
                        CreateNoWindow = true
                    };
                    Process process = new Process
                    {
                        StartInfo = processStartInfo
                    };
                    try
                    {
                        ChangeInstallProgressLabel(Localizer.Properties.Strings.LabelInstalling + " " + ModulesLocalizationConverter.GetModuleCaption(remoteModule.Name));
                        var finished = false;
                        process.EnableRaisingEvents = true;
                        process.Exited += delegate
                        {
                            finished = true;
                        };
                        Logger.Log("Execute " + processStartInfo.FileName);
                        Logger.Log("Args " + processStartInfo.Arguments);
                        process.Start();
                        currentMaxInstallProgress += remoteModule.Size / 1000.0;
                        var progressStep = remoteModule.Size / 60000.0;
                        var elapsed = 0;
                        while (!finished)
                        {
                            var delay = 1000 + new Random().Next(500, 1500);
                            elapsed += delay;
                            Thread.Sleep(delay);
                            if (currentInstallProgress < currentMaxInstallProgress)
                            {
                                currentInstallProgress += progressStep;
                                ChangeInstallProgress(currentInstallProgress);
                            }
                            if (remoteModule.NeedCheckInstallTime() && elapsed >= 300000)
                            {
                                process.Kill();
                                finished = true;
                            }
                        }
                        ChangeInstallProgressLabel(Localizer.Properties.Strings.LabelModule + ": " + ModulesLocalizationConverter.GetModuleCaption(remoteModule.Name) + " " + Localizer.Properties.Strings.LabelInstalled);
                        Logger.Log("Write registry keys ");
                        RegistryHelper.WriteComponentInfo(remoteModule, PublicConstants.InstallationFolder);
                        CurInstalledModules++;
                        currentInstallProgress = currentMaxInstallProgress;
                        ChangeInstallProgress(currentMaxInstallProgress);
                        App.TaskBarInfo.ChangeInstallProgress(CurInstalledModules * 100.0 / TotalModulesCountToInstall);
                        ModulesToInstall.Remove(remoteModule);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Failed install: " + ex.Message);
                        ModulesToInstall.Remove(remoteModule);
                        TotalModulesCountToInstall--;
                    }
                    try
                    {
                        // A module still downloading may yet be skipped, which completes the install.
                        while (ModulesToInstall.Count == 0 && CurInstalledModules != TotalModulesCountToInstall && !CancelPressed)
                        {
                            Thread.Sleep(100);
                        }
                        if (CurInstalledModules == TotalModulesCountToInstall)
                        {
                            NeedInstallModules = false;
                            try
                            {
                                if (PublicConstants.MainRegistryKey.GetValue("ExecuteCommand") == null)
                                {
                                    RegistryHelper.WriteInstallInfo();
                                }
                                PublicConstants.DornezoCAMExeFn = PublicConstants.MainRegistryKey.GetValue("ExecuteCommand").ToString();
                            }
                            catch (Exception ex)
                            {
                                Logger.Log("Error in get ExecuteCommand " + ex.Message);
                            }
                            while (App.FeedbackWindow.IsShowing)
                            {
                                Thread.Sleep(1000);
                            }
                            if (!CancelPressed)
                            {
                                Logger.Log("Start Modify");
                                if (SCModifierHelper.StartModify())
                                {
                                    Logger.Log("Running Modifier Successfully");
                                }
                                else
                                {
                                    Logger.Log("Running Modifier Error");
                                }
                                CopyLicensesFromInstallDir();
                                CreateUninstaller();
                                Logger.Log(PublicConstants.DistribName + " successfully installed");
                                App.TaskBarInfo.ShowCompletedInstall();
                                ShowInstallCompletedGrid();
                                Logger.Log("Make Install Event");
                                EventsLog.MakeInstallEvent();
                                if (!App.CreationModeEnabled && App.CreateShortcutOnDesktop)
                                {
                                    CreateShortcut(PublicConstants.DornezoCAMExeFn, PublicConstants.DistribName);
                                }
                                if (App.SilentMode)
                                {
                                    Logger.Log("Shutdown installator.");
                                    App.MainAppWindow.AppShutdown();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Failed install: " + ex.Message);
                    }
                    InstallProcessWorking = false;
                }
            });
        }

        private void CreateShortcut(string camFn, string name)
        {
            try
            {
                if (camFn == null || camFn.Length == 0 || !File.Exists(camFn))
                {
                    return;
                }
                object specialFolder = "Desktop";
                var wshShell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                var shortcutPath = (string)wshShell.SpecialFolders.Item(ref specialFolder) + "\\" + name + ".lnk";
                var shortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(shortcutPath);
                shortcut.Description = name;
                shortcut.WorkingDirectory = Path.GetDirectoryName(camFn);
                shortcut.TargetPath = camFn;
                shortcut.Save();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void PrepareForInstall(bool offlineInstall = false)
        {
            try
            {
                if (offlineInstall)
                {
                    var kernelModule = App.GetOfflineModuleByName("kernel");
                    var authorModule = App.GetOfflineModuleByName("author");
                    if (kernelModule != null)
                    {
                        App.OfflineModules.Remove(kernelModule);
                        App.OfflineModules.Insert(0, kernelModule);
                    }
                    if (authorModule != null)
                    {
                        App.OfflineModules.Remove(authorModule);
                        App.OfflineModules.Insert(0, authorModule);
                    }
                }
                else
                {
                    var kernelModule = App.GetRemoteModuleByName("kernel");
                    var authorModule = App.GetRemoteModuleByName("author");
                    if (kernelModule != null)
                    {
                        App.RemoteModules.Remove(kernelModule);
                        App.RemoteModules.Insert(0, kernelModule);
                    }
                    if (authorModule != null)
                    {
                        App.RemoteModules.Remove(authorModule);
                        App.RemoteModules.Insert(0, authorModule);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void CopyLicensesFromInstallDir()
        {
            try
            {
                var licenseFiles = Directory.GetFiles(PublicConstants.ExeDir, "*.stj");
                foreach (var licenseFile in licenseFiles)
                {
                    var fileInfo = new FileInfo(licenseFile);
                    try
                    {
                        var targetPath = AliasesHelper.INSTANCE.GetPathByAliasName("LICENCE_COMMON_APPDATA") + "\\" + fileInfo.Name;
                        if (!File.Exists(targetPath))
                        {
                            File.Copy(licenseFile, targetPath);
                            Logger.Log("Copied license " + fileInfo.FullName + " to " + targetPath);
                            new FileInfo(targetPath).SetAccessControl(fileInfo.GetAccessControl());
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                var containerLicenseFiles = Directory.GetFiles(PublicConstants.ExeDir, "*.stjc");
                foreach (var containerLicenseFile in containerLicenseFiles)
                {
                    var containerFileInfo = new FileInfo(containerLicenseFile);
                    try
                    {
                        var targetPath = AliasesHelper.INSTANCE.GetPathByAliasName("CONTAINERS_LIC_FOLDER") + "\\" + containerFileInfo.Name;
                        if (!File.Exists(targetPath))
                        {
                            File.Copy(containerLicenseFile, targetPath);
                            Logger.Log("Copied container license " + containerFileInfo.FullName + " to " + targetPath);
                            new FileInfo(targetPath).SetAccessControl(containerFileInfo.GetAccessControl());
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        public void CreateUninstaller()
        {
            try
            {
                RegistryHelper.WriteUninstallInfo();
                if (Directory.Exists(PublicConstants.InstallationFolder))
                {
                    if (!PublicConstants.Is64BitOperatingSystem || (PublicConstants.Is64BitOperatingSystem && PublicConstants.Force32Enabled))
                    {
                        File.WriteAllBytes(PublicConstants.InstallationFolder + "\\uninstaller.exe", EvreRix.Properties.Resources.uninstallerx86);
                    }
                    else
                    {
                        File.WriteAllBytes(PublicConstants.InstallationFolder + "\\uninstaller.exe", EvreRix.Properties.Resources.uninstallerx64);
                    }
                    Logger.Log("Created uninstaller");
                }
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        public void StartUninstallProcess()
        {
            // A discard keeps its cancel after the rollback, so no further module is downloaded or installed.
            var cancelPressed = CancelPressed;
            try
            {
                App.TaskBarInfo.ShowCompletedInstall();
                CancelPressed = true;
                var uninstallerPath = Path.GetTempPath() + "uninstaller.exe";
                Logger.Log("Search for already runned uninstallers");
                App.CheckForRunnedUninstaller();
                if (!PublicConstants.Is64BitOperatingSystem || (PublicConstants.Is64BitOperatingSystem && PublicConstants.Force32Enabled))
                {
                    File.WriteAllBytes(uninstallerPath, EvreRix.Properties.Resources.uninstallerx86);
                }
                else
                {
                    File.WriteAllBytes(uninstallerPath, EvreRix.Properties.Resources.uninstallerx64);
                }
                if (File.Exists(uninstallerPath))
                {
                    var args = App.SilentMode ? "/s" : "/s /enablewarnings";
                    var processStartInfo = new ProcessStartInfo
                    {
                        FileName = uninstallerPath,
                        Arguments = args
                    };
                    Process process = new Process
                    {
                        StartInfo = processStartInfo
                    };
                    Logger.Log("Started " + uninstallerPath + " with param " + args);
                    process.Start();
                    while (ProcessScaner.IsProcessWorking(process.Id))
                    {
                        process.WaitForExit();
                    }
                    Thread.Sleep(1000);
                    App.MainAppWindow.SetEnabledCancelButton(true);
                }
                CancelPressed = cancelPressed;
            }
            catch (Exception ex)
            {
                CancelPressed = cancelPressed;
                App.ExceptErrorDebug(ex);
            }
        }

        public void StartDiscardChangesProcess()
        {
            Task.Factory.StartNew(delegate
            {
                CancelPressed = true;
                if (App.CreationModeEnabled)
                {
                    CreatingOfflineInstallerCanceled = true;
                }
                else if (!App.DornezoCAMInstalled || (App.DornezoCAMInstalled && NeedUninstall))
                {
                    NeedInstallModules = false;
                    ShowDiscardChangesGrid();
                    while (InstallProcessWorking)
                    {
                        Thread.Sleep(100);
                    }
                    Logger.Log("Discard changes");
                    StartUninstallProcess();
                    ShowDiscardChangesCompletedGrid();
                }
                else if (App.DornezoCAMInstalled && !NeedUninstall)
                {
                    NeedInstallModules = false;
                    ShowDiscardChangesGrid();
                    while (InstallProcessWorking)
                    {
                        Thread.Sleep(100);
                    }
                    ShowDiscardChangesCompletedGrid();
                }
            });
        }

        private void PlaySlideShow()
        {
            try
            {
                if (customSlider.SlidesCount == 0)
                {
                    return;
                }
                if (customSlider.GetCurrentSlide().SlideFormat == SlideFormat.png)
                {
                    SliderPng.Visibility = Visibility.Visible;
                    SliderSvg.Visibility = Visibility.Collapsed;
                    SliderPng.Source = new BitmapImage(customSlider.GetCurrentSlide().ImageUri);
                    SliderPng.Stretch = Stretch.Uniform;
                    SliderPng.BeginAnimation(OpacityProperty, customSlider.SliderAnimation);
                }
                else
                {
                    SliderPng.Visibility = Visibility.Collapsed;
                    SliderSvg.Visibility = Visibility.Visible;
                    SliderSvg.Source = customSlider.GetCurrentSlide().ImageUri;
                    SliderSvg.BeginAnimation(OpacityProperty, customSlider.SliderAnimation);
                }
                var slide = customSlider.GetCurrentSlide();
                SliderHeader.Text = ((slide == null) ? "" : slide.Header);
                SliderText.Text = ((slide == null) ? "" : slide.Description);
            }
            catch (Exception)
            {
            }
        }

        private void TimerImageChange_Tick(object sender, EventArgs e)
        {
            if (customSlider.CurrentSlide + 1 > customSlider.SlidesCount - 1)
            {
                customSlider.CurrentSlide = 0;
            }
            else
            {
                customSlider.CurrentSlide++;
            }
            PlaySlideShow();
        }

        private void BtnSelectSlide_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dataContext = ((Button)e.OriginalSource).DataContext;
                if (!(dataContext is Slide))
                {
                    return;
                }
                var index = customSlider.Slides.FindIndex(s => s.Equals(dataContext));
                if (index >= 0)
                {
                    customSlider.StopTimer();
                    customSlider.CurrentSlide = index;
                    PlaySlideShow();
                    customSlider.StartTimer();
                }
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void ShowInstallCompletedGrid()
        {
            if (!App.SilentMode)
            {
                Logger.Log("ShowInstallCompletedGrid start");
                App.MainAppWindow.HideAllButtons();
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (App.CreationModeEnabled)
                    {
                        btnRunCam.Content = Localizer.Properties.Strings.BtnOpenFolder;
                        installCompletedLabel.Text = Localizer.Properties.Strings.TbCreatingOfflineInstallerCompletedSuccessfully;
                    }
                    else
                    {
                        btnRunCam.Content = DistNameConverter.ConvertReservedName(Localizer.Properties.Strings.BtnRunCam);
                    }
                    App.MainAppWindow.Activate();
                    InstallCompletedGrid.Visibility = Visibility.Visible;
                    InstallGrid.Visibility = Visibility.Hidden;
                    UninsGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                    closeCAMGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("ShowInstallCompletedGrid end");
            }
        }

        private void SwitchDownloadPBarEnabled(bool Value)
        {
            if (!App.SilentMode)
            {
                Logger.Log("SwitchDownloadPBarEnabled start");
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    downloadingStateLabel.IsEnabled = Value;
                    downloadingPBar.IsEnabled = Value;
                    if (!Value)
                    {
                        downloadingStateLabel.Opacity = 0.5;
                        downloadingPBar.Opacity = 0.5;
                    }
                    else
                    {
                        downloadingStateLabel.Opacity = 1.0;
                        downloadingPBar.Opacity = 1.0;
                    }
                }));
                Logger.Log("SwitchDownloadPBarEnabled end");
            }
        }

        private void ShowUninsGrid()
        {
            if (!App.SilentMode)
            {
                Logger.Log("ShowUninsGrid start");
                App.MainAppWindow.HideErrorInForm();
                App.MainAppWindow.SetEnabledCancelButton(false);
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                    longProcessLabel.Text = Localizer.Properties.Strings.TbDeletingPreviousInstall;
                    UninsGrid.Visibility = Visibility.Visible;
                    InstallGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("ShowUninsGrid end");
            }
        }

        private void ShowDiscardChangesGrid()
        {
            if (!App.SilentMode)
            {
                Logger.Log("ShowDiscardChangesGrid start");
                App.MainAppWindow.HideErrorInForm();
                App.MainAppWindow.HideAllButtons();
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                    longProcessLabel.Text = Localizer.Properties.Strings.TbDiscardChanges;
                    UninsGrid.Visibility = Visibility.Visible;
                    InstallGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("ShowDiscardChangesGrid end");
            }
        }

        private void ShowDiscardChangesCompletedGrid()
        {
            if (!App.SilentMode)
            {
                Logger.Log("ShowDiscardChangesCompletedGrid start");
                App.MainAppWindow.HideErrorInForm();
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                    App.MainAppWindow.Activate();
                    DiscardChangesCompleted.Visibility = Visibility.Visible;
                    UninsGrid.Visibility = Visibility.Hidden;
                    InstallGrid.Visibility = Visibility.Hidden;
                    InstallCompletedGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("ShowDiscardChangesCompletedGrid end");
            }
        }

        private void ShowCompletedCancelCreatingDist()
        {
            if (!App.SilentMode)
            {
                Logger.Log("ShowCompletedCancelCreatingDist start");
                App.MainAppWindow.HideErrorInForm();
                App.MainAppWindow.HideAllButtons();
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                    App.MainAppWindow.Activate();
                    DiscardChangesCompleted.Visibility = Visibility.Hidden;
                    UninsGrid.Visibility = Visibility.Hidden;
                    InstallGrid.Visibility = Visibility.Hidden;
                    InstallCompletedGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Visible;
                }));
                Logger.Log("ShowCompletedCancelCreatingDist end");
            }
        }

        private void ShowCloseCAMGrid()
        {
            if (!App.SilentMode)
            {
                Logger.Log("ShowCloseCAMGrid start");
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    UninsGrid.Visibility = Visibility.Hidden;
                    InstallGrid.Visibility = Visibility.Hidden;
                    InstallCompletedGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                    closeCAMLabel.Text = DistNameConverter.ConvertReservedName(Localizer.Properties.Strings.TbPleaseCloseCAM);
                    closeCAMGrid.Visibility = Visibility.Visible;
                    App.MainAppWindow.Activate();
                }));
                Logger.Log("ShowCloseCAMGrid end");
            }
        }

        private void HideCloseCAMGrid()
        {
            if (!App.SilentMode)
            {
                Logger.Log("HideCloseCAMGrid start");
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("HideCloseCAMGrid end");
            }
        }

        private void ShowStartCAMGrid()
        {
            if (!App.SilentMode)
            {
                App.MainAppWindow.HideErrorInForm();
                Logger.Log("ShowStartCAMGrid start");
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                    App.MainAppWindow.feedbackLink.Visibility = Visibility.Hidden;
                    longProcessLabel.Text = DistNameConverter.ConvertReservedName(Localizer.Properties.Strings.TbStartingCAM);
                    UninsGrid.Visibility = Visibility.Visible;
                    InstallGrid.Visibility = Visibility.Hidden;
                    InstallCompletedGrid.Visibility = Visibility.Hidden;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("ShowStartCAMGrid end");
            }
        }

        private void ShowInstallGrid()
        {
            if (!App.SilentMode)
            {
                App.MainAppWindow.HideErrorInForm();
                Logger.Log("ShowInstallGrid start");
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    closeCAMGrid.Visibility = Visibility.Hidden;
                    UninsGrid.Visibility = Visibility.Hidden;
                    InstallGrid.Visibility = Visibility.Visible;
                    DiscardCreatingDistrGrid.Visibility = Visibility.Hidden;
                }));
                Logger.Log("ShowInstallGrid end");
            }
        }

        private void RunCam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (App.CreationModeEnabled)
                {
                    Process.Start(Directory.GetParent(PublicConstants.InstallationFolder).FullName);
                    return;
                }
                ShowStartCAMGrid();
                Task.Factory.StartNew(delegate
                {
                    Thread.Sleep(3000);
                    if (!App.SilentMode && PublicConstants.DornezoCAMExeFn != null && PublicConstants.DornezoCAMExeFn.Length > 0 && File.Exists(PublicConstants.DornezoCAMExeFn))
                    {
                        try
                        {
                            Process.Start("explorer.exe", PublicConstants.DornezoCAMExeFn);
                            Logger.Log(PublicConstants.DornezoCAMExeFn);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log("Failed to start" + ex.Message);
                        }
                    }
                    Logger.Log(PublicConstants.DistribName + " successfully installed");
                    Thread.Sleep(1000);
                    Logger.Log("Shutdown installator");
                    App.MainAppWindow.AppShutdown();
                });
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void ReadMoreHyperLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(customSlider.GetCurrentSlide().Link);
            }
            catch (Exception ex)
            {
                App.ExceptErrorDebug(ex);
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            App.MainAppWindow.AppShutdown();
        }

        private void ChangeDownloadProgress(double value, bool smooth = true)
        {
            if (!App.SilentMode)
            {
                Dispatcher.Invoke(new Action(delegate
                {
                    if (smooth)
                    {
                        ProgressbarHelper.SetPercent(downloadingPBar, GetCorrectDownloadValue(value));
                    }
                    else
                    {
                        downloadingPBar.Value = GetCorrectDownloadValue(value);
                    }
                }));
            }
        }

        private void ChangeDownloadProgressLabel(string text)
        {
            if (!App.SilentMode)
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    downloadingStateLabel.Text = text;
                }));
            }
        }

        private void ChangeInstallProgress(double value)
        {
            if (!App.SilentMode)
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    ProgressbarHelper.SetPercent(installingPBar, value);
                    InvalidateVisual();
                }));
            }
        }

        private void ChangeInstallProgressLabel(string text)
        {
            if (!App.SilentMode)
            {
                Dispatcher.BeginInvoke(new Action(delegate
                {
                    installingStateLabel.Text = text;
                }));
            }
        }

        private double GetCorrectDownloadValue(double value)
        {
            double result = value;
            if (value >= 100.0)
            {
                result = 100.0;
            }
            if (value <= 0.0)
            {
                result = 0.0;
            }
            return result;
        }

        private void SliderSelector_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        public static string ConvertNumberPercentReservedName(string s, string num)
        {
            if (s == null)
            {
                return "";
            }
            return ReservedNameConverter.ConvertReservedName(s, num, ReservedNameConverter.NumPatters);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocator = new Uri("/EvreRix;component/pages/install.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((Install)target).Loaded += Page_Loaded;
                    break;
                case 2:
                    SliderPng = (Image)target;
                    break;
                case 3:
                    SliderSvg = (SvgViewbox)target;
                    break;
                case 4:
                    DiscardChangesCompleted = (Grid)target;
                    break;
                case 5:
                    btnClose = (Button)target;
                    btnClose.Click += BtnClose_Click;
                    break;
                case 6:
                    DiscardCreatingDistrGrid = (Grid)target;
                    break;
                case 7:
                    completedLabel = (TextBlock)target;
                    break;
                case 8:
                    btnCloseAfterCancel = (Button)target;
                    btnCloseAfterCancel.Click += BtnClose_Click;
                    break;
                case 9:
                    InstallCompletedGrid = (Grid)target;
                    break;
                case 10:
                    installCompletedLabel = (TextBlock)target;
                    break;
                case 11:
                    btnRunCam = (Button)target;
                    btnRunCam.Click += RunCam_Click;
                    break;
                case 12:
                    UninsGrid = (Grid)target;
                    break;
                case 13:
                    longProcessLabel = (TextBlock)target;
                    break;
                case 14:
                    InstallGrid = (Grid)target;
                    break;
                case 15:
                    downloadingStateLabel = (TextBlock)target;
                    break;
                case 16:
                    downloadingPBar = (MetroProgressBar)target;
                    break;
                case 17:
                    installingStateLabel = (TextBlock)target;
                    break;
                case 18:
                    installingPBar = (MetroProgressBar)target;
                    break;
                case 19:
                    closeCAMGrid = (Grid)target;
                    break;
                case 20:
                    closeCAMLabel = (TextBlock)target;
                    break;
                case 21:
                    sliderSelector = (ListView)target;
                    sliderSelector.PreviewKeyDown += SliderSelector_PreviewKeyDown;
                    break;
                case 23:
                    SliderHeader = (TextBlock)target;
                    break;
                case 24:
                    SliderText = (TextBlock)target;
                    break;
                case 25:
                    readMoreLink = (TextBlock)target;
                    break;
                case 26:
                    readMoreHyperLink = (Hyperlink)target;
                    readMoreHyperLink.Click += ReadMoreHyperLink_Click;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }

        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 22)
            {
                ((Button)target).Click += BtnSelectSlide_Click;
            }
        }
    }
}
