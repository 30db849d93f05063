/*
 * Builds lists of installable modules from INI manifests. A main manifest is requested from the
 * SOAP service through a temporary link, copied from a given file, or read from the local modules
 * folder. Its section for the build has keys that point at per-module manifests, and each of those
 * is fetched from a direct http(s) address or through a temporary cloud link built from a
 * "dealerId/module/status/filename" path, parsed into a RemoteModule, and its link is deleted on
 * the service. Every call shares one static SOAP client and one ClientInfo, and LoadModulesWithX64
 * leaves OfflineInstallerTempFolder set for GetRemoteModulesListWithX64 to read afterwards. The
 * public entry points wipe and recreate TempFolder\manifests, load the modules for the requested
 * build and, in a Release build with the office flag on App set, load the RC branch into
 * App.RCModules; GetTotalBytesToDownload later sizes the chosen modules with HEAD requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using EvreRix.Helpers.FileSystem;
using EvreRix.Models;
using EvreRix.ServiceReference;
using SharedSources;

// ReSharper disable once CheckNamespace
namespace EvreRix.Helpers.Modules
{
    /// <summary>
    ///     Обертка для упрощения работы с модулями удалённо
    /// </summary>
    public class RemoteModulesManager
    {
        /// <summary>
        /// Created once by the field initializer through CreateWebServiceInstance and used for
        /// every getModuleLink and deleteLink call in this class. A link from getModuleLink is
        /// handed back to deleteLink once the file behind it has been fetched or sized.
        /// </summary>
        public static DornezoSOAPServicePortTypeClient DornezoSoapService = CreateWebServiceInstance();
        /// <summary>
        /// Sent with every service request in this class, next to the InstallationModule that
        /// describes the wanted file.
        /// </summary>
        public static ClientInfo ClientInfo = new ClientInfo() { clientType = "scsetup", id = "some installer", myLanguage = "russian" };
        /// <summary>
        /// Set by LoadModulesWithX64 to root plus the Duid folder, where it keeps its copy of the
        /// main manifest. GetRemoteModulesListWithX64 reads it in its RC branch, so the value only
        /// means something after LoadModulesWithX64 has run at least once.
        /// </summary>
        public static string OfflineInstallerTempFolder { get; set; }

        /// <summary>
        /// Transport mode sends SOAP over HTTPS with no message-level security. Send, open and
        /// close are limited to one minute each and receive to ten minutes. Messages are UTF-8 text
        /// and fully buffered, the system default proxy is used, and cookies are off.
        /// </summary>
        private static DornezoSOAPServicePortTypeClient CreateWebServiceInstance()
        {
            //Сервис на https, но WP в принципе собран с выключенной поддержкой SSL умышленно, поэтому гугление о незащищенных подключениях - не верный путь.
            //https://stackoverflow.com/questions/4224921/https-on-wcf-without-ssl-certificate

            var binding = new BasicHttpBinding
            {
                SendTimeout = TimeSpan.FromMinutes(1),
                OpenTimeout = TimeSpan.FromMinutes(1),
                CloseTimeout = TimeSpan.FromMinutes(1),
                ReceiveTimeout = TimeSpan.FromMinutes(10),
                AllowCookies = false,
                BypassProxyOnLocal = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MessageEncoding = WSMessageEncoding.Text,
                TextEncoding = System.Text.Encoding.UTF8,
                TransferMode = TransferMode.Buffered,
                UseDefaultWebProxy = true,
                Security = {Mode = BasicHttpSecurityMode.Transport}
            };

            var endpoint = new EndpointAddress("https://www.installer-vendor.example/services/SOAPService.SOAPServiceSOAP12port_http");
            // The field initializer calls this once, so this binding and address apply to the
            // process's single client unless the public field is replaced.
            return new DornezoSOAPServicePortTypeClient(binding, endpoint);
        }

        /// <summary>
        /// Ищем секцию в манифесте, где описаны все модули, UI сам тоже является модулем.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="build"></param>
        /// <param name="mainManifestFn"></param>
        /// <param name="buildStr"></param>
        /// <returns></returns>
        private static string[] GetModuleManifestLinks(INIFile file, Builds.Types build, string mainManifestFn, out string buildStr)
        {
            // Starts empty, so a Release_Cadidat build with no RC state names yields no keys.
            string[] links = new string[0];
            // Defaults to the lowercased enum name: Release gives "release", and callers then read
            // values under "Modules_release".
            buildStr = build.ToString().ToLower();

            // For RC builds the states from Builds.GetRCStringNames are tried in order, and the
            // first section with at least one key wins.
            if (build == Builds.Types.Release_Cadidat)
            {
                foreach (string state in Builds.GetRCStringNames())
                {
                    // A null key name asks for the key names of the section rather than one value.
                    // Callers treat the result as a key list and read each value separately.
                    links = file.GetPrivateProfileString("Modules_" + state.ToLower(), null, null, mainManifestFn);
                    if (links != null && links.Length > 0)
                    {
                        // buildStr takes the state name exactly as returned, not lowercased, so
                        // later value lookups address "Modules_" plus that spelling.
                        buildStr = state;
                        break;
                    }
                }
            }
            else
                links = file.GetPrivateProfileString("Modules_" + build.ToString().ToLower(), null, null, mainManifestFn);

            // If no RC section has keys, the result of the last lookup is returned and buildStr
            // keeps the lowercased build name.
            return links;
        }

        /// <summary>
        /// Returns one RemoteModule per distinct module name whose module manifest could be fetched
        /// and parsed, in manifest key order. It returns an empty list when mainManifestFn does not
        /// exist. Every module manifest passes through the single file tempManifest.ini in
        /// manifestsFolder, and the RC passes give a separate RC subfolder for it.
        /// </summary>
        private static List<RemoteModule> LoadModulesFromMainManifest(string mainManifestFn, string manifestsFolder, Builds.Types build)
        {
            List<RemoteModule> remoteModules = new List<RemoteModule>();
            // Each key's module manifest lands here in turn. The finally block deletes it before
            // the next key, so a failed download cannot pick up the previous module's data.
            string moduleFileName = manifestsFolder + "\\tempManifest.ini";

            if (File.Exists(mainManifestFn))
            {
                INIFile file = new INIFile(mainManifestFn);
                string buildStr;

                //Проходим по каждому модулю (дополнительное окно, протокол, и т.д.) в манифесте.
                foreach (string link in GetModuleManifestLinks(file, build, mainManifestFn, out buildStr))
                {
                    Logger.Log("Found " + link, Logger.LogMessageLevel.Info);
                    // A key and its mirror map to one name: "Protocol" and "Protocol_Mirror" both
                    // give "Protocol". Only these two spellings of the suffix are removed.
                    var moduleName = link.Replace("_Mirror", "");
                    moduleName = moduleName.Replace("_mirror", "");
                    Logger.Log("ModuleName is " + moduleName, Logger.LogMessageLevel.Info);

                    //Уже есть такой модуль -> пропускаем
                    bool needToSkip = false;
                    // Compares case-insensitively against modules already built. Only successfully
                    // parsed modules are in the list, so the mirror key is still tried when the
                    // first key for the same name gave no usable manifest. Once one of them
                    // succeeds, the other is skipped.
                    foreach (var module in remoteModules)
                    {
                        if (module.Name.ToLower().Equals(moduleName.ToLower()))
                        {
                            Logger.Log("Found remote module for " + moduleName, Logger.LogMessageLevel.Info);
                            needToSkip = true;
                            break;
                        }
                    }

                    if (needToSkip)
                    {
                        Logger.Log("Skip " + moduleName, Logger.LogMessageLevel.Info);
                        continue;
                    }

                    //Получили ссылку на модуль (с зеркалом), теперь проверить ссылка внешняя или облачная
                    var url = file["Modules_" + buildStr, link];
                    Logger.Log("URL for " + moduleName + " is " + url, Logger.LogMessageLevel.Info);
                    string downloadLink = null;

                    // A blank value skips the key before the try, so the finally block does not
                    // run and nothing is read or deleted for it.
                    if (url == null || url.Trim().Length == 0)
                        continue;

                    try
                    {
                        if (url.Contains("http://") || url.Contains("https://"))
                        {
                            //Внешняя ссылка -> Качаем
                            try
                            {
                                CustomWebClient client = new CustomWebClient();
                                Logger.Log("Downloading " + url + " to " + moduleFileName, Logger.LogMessageLevel.Info);
                                client.Timeout = new TimeSpan(0, 0, 5); //Устанавливаем только Connect TimeOut=5 сек, Read TimeOut можно на инет с 56к ждать бесконечно
                                client.DownloadFile(url, moduleFileName);
                            }
                            catch (Exception e)
                            {
                                // A failed direct download is passed to App.ExceptErrorDebug and
                                // not rethrown. The finally block then finds no manifest file, and
                                // the key adds nothing.
                                App.ExceptErrorDebug(e);
                            }
                        }
                        else
                        {
                            //Это ссылка в DORNEZO Cloud -> кидаем запрос и качаем по временной ссылке
                            try
                            {
                                // The request names one file in the cloud container. Architecture,
                                // version and timestamp stay empty, and the other four fields come
                                // from the value's path parts.
                                var installer = new InstallationModule();
                                Logger.Log("Request temp link from cloud ", Logger.LogMessageLevel.Info);

                                // For "d1/protocol/release/protocol.ini" this gives dealerId "d1",
                                // moduleName "protocol", status "release" and fileName
                                // "protocol.ini". A value with fewer than four parts throws
                                // IndexOutOfRangeException, which the catch below handles, and the
                                // key adds nothing.
                                var split = url.Split('/'); //dealerId, module folder name, status, filename
                                installer.architecture = "";
                                installer.container = PublicConstants.ContainerName;
                                installer.versionsFolder = PublicConstants.VersionsFolder;
                                installer.version = "";
                                installer.timestamp = "";
                                installer.status = split[2];
                                installer.moduleName = split[1];
                                installer.fileName = split[3];
                                installer.dealerId = split[0];
                                
                                Logger.Log("Request temp link from cloud " + installer.moduleName + " " + installer.fileName, Logger.LogMessageLevel.Info);

                                // The service answers with a temporary download URL for that file.
                                var url2 = DornezoSoapService.getModuleLink(installer, ClientInfo);
                                Logger.Log("Got temp link " + url2, Logger.LogMessageLevel.Info);
                                // Kept before the download starts, so the finally block can delete
                                // the link on the service even when the download throws.
                                downloadLink = url2;
                                // A null or empty answer skips the download; the finally block
                                // then finds no file for this key.
                                if (url2 != null && url2.Length > 0)
                                {
                                    CustomWebClient client = new CustomWebClient();
                                    Logger.Log("Downloading " + url2 + " to " + moduleFileName, Logger.LogMessageLevel.Info);
                                    client.Timeout = new TimeSpan(0, 0, 5); //Устанавливаем только Connect TimeOut=5 сек, Read TimeOut можно на инет с 56к ждать бесконечно
                                    client.DownloadFile(url2, moduleFileName);
                                }
                            }
                            catch (Exception e)
                            {
                                App.ExceptErrorDebug(e);
                            }
                        }
                    }
                    finally
                    {
                        //Данные манифеста для модуля
                        Logger.Log("Reading " + moduleFileName, Logger.LogMessageLevel.Info);
                        // The module entry is built only if a manifest file exists after the
                        // attempt.
                        if (File.Exists(moduleFileName))
                        {
                            try
                            {
                                Logger.Log("Found " + moduleFileName, Logger.LogMessageLevel.Info);
                                INIFile moduleFile = new INIFile(moduleFileName);
                                string sectionName = "Module";
                                // A 64-bit system reads the Module64 section unless Force32Enabled
                                // is set. The MD5, Size and file entries below come from the
                                // chosen section; Version and Build entries do not.
                                if (PublicConstants.Is64BitOperatingSystem && !PublicConstants.Force32Enabled)
                                {
                                    sectionName += "64";
                                    Logger.Log("x64 mode", Logger.LogMessageLevel.Info);
                                }


                                RemoteModule remoteModule = new RemoteModule();
                                // The file name comes from the module name, not from the manifest:
                                // "Protocol" gives "Protocol.exe".
                                remoteModule.Filename = moduleName + ".exe";
                                remoteModule.Name = moduleName;
                                Logger.Log("Filename " + remoteModule.Filename, Logger.LogMessageLevel.Info);
                                Logger.Log("Filename " + remoteModule.Name, Logger.LogMessageLevel.Info);

                                // Urls holds File first and File_Mirror second, and
                                // GetModuleDownloadSizeFromUrls walks them in that order.
                                remoteModule.Urls.Add(moduleFile[sectionName, "File"]);
                                remoteModule.Urls.Add(moduleFile[sectionName, "File_Mirror"]);
                                Logger.Log("URL " + moduleFile[sectionName, "File"], Logger.LogMessageLevel.Info);
                                Logger.Log("URL " + moduleFile[sectionName, "File_Mirror"], Logger.LogMessageLevel.Info);

                                // Read from the Version section's SVN entry whatever architecture
                                // section was chosen.
                                remoteModule.Version = moduleFile["Version", "SVN"];
                                Logger.Log("Version is " + remoteModule.Version, Logger.LogMessageLevel.Info);

                                if (moduleFile.DoesParameterExist(sectionName, "MD5"))
                                {
                                    remoteModule.Md5 = moduleFile[sectionName, "MD5"];
                                }
                                else
                                {
                                    // With no MD5 entry the field is still set, to "0", just as
                                    // missing Timestamp and HotFix below become empty strings.
                                    remoteModule.Md5 = "0";
                                }
                                Logger.Log("md5 is " + remoteModule.Md5, Logger.LogMessageLevel.Info);

                                //Получаем размер файла модуля
                                if (moduleFile.DoesParameterExist(sectionName, "Size"))
                                {
                                    try
                                    {
                                        // An unparsable Size is logged and leaves Size at the
                                        // value RemoteModule starts with; the module is still
                                        // added.
                                        remoteModule.Size = long.Parse(moduleFile[sectionName, "Size"]);
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.Log(moduleName + " get size error " + e.Message, Logger.LogMessageLevel.Info);
                                    }
                                }
                                Logger.Log(moduleName + " size is " + remoteModule.Size.ToString(), Logger.LogMessageLevel.Info);

                                //Время создания
                                if (moduleFile.DoesParameterExist("Build", "Timestamp"))
                                {
                                    remoteModule.TimeStamp = moduleFile["Build", "Timestamp"];
                                }
                                else
                                {
                                    remoteModule.TimeStamp = "";
                                }
                                Logger.Log("TimeStamp is " + remoteModule.TimeStamp, Logger.LogMessageLevel.Info);

                                //Подверсия
                                if (moduleFile.DoesParameterExist("Build", "HotFix"))
                                {
                                    remoteModule.HotFix = moduleFile["Build", "HotFix"];
                                }
                                else
                                {
                                    remoteModule.HotFix = "";
                                }
                                Logger.Log("HotFix is " + remoteModule.HotFix, Logger.LogMessageLevel.Info);

                                // An exception while reading this manifest skips only this module.
                                // The finally work below still deletes the link and the temp file.
                                remoteModules.Add(remoteModule);
                            }
                            catch (Exception e)
                            {
                                App.ExceptErrorDebug(e);
                            }
                        }

                        // Set only on the cloud path after getModuleLink returned, so direct
                        // downloads do not call deleteLink.
                        if (downloadLink != null)
                        {
                            Logger.Log("Delete temp link " + downloadLink, Logger.LogMessageLevel.Info);
                            DornezoSoapService.deleteLink(downloadLink, ClientInfo);
                        }

                        // File.Delete does not throw when the file is missing, so this also runs
                        // after a failed download.
                        File.Delete(moduleFileName);
                        Logger.Log("Delete temp file " + moduleFileName, Logger.LogMessageLevel.Info);
                    }
                }
            }

            // Entries keep the order of the keys in the manifest section.
            return remoteModules;
        }

        /// <summary>
        /// Код получения модулей из манифеста для обычного оффлайн установщика, без поддержки x64
        /// </summary>
        /// <param name="mainManifestFn"></param>
        /// <param name="build"></param>
        /// <returns></returns>
        public static List<RemoteModule> GetOfflineModulesListByManifest(string mainManifestFn, Builds.Types build)
        {
            // Reads an offline installer's main manifest. Module manifests come from the modules
            // folder under the current working directory, not from the network.
            List<RemoteModule> remoteModules = new List<RemoteModule>();

            // One try covers the whole loop, so the first exception stops reading and returns the
            // modules collected so far.
            try
            {

                INIFile file = new INIFile(mainManifestFn);

                foreach (string link in GetModuleManifestLinks(file,build, mainManifestFn, out var buildStr))
                {
                    //Это ссылка на локальный модуль
                    if (link.ToLower().Contains("_mirror"))
                    {
                        // Only keys containing "_mirror" in any letter case are used. Their value
                        // is read as a string array, and its first element is the relative path.
                        var url = file.GetPrivateProfileString("Modules_" + buildStr, link, null, mainManifestFn);
                        // An empty array means the key has no value, and the key is skipped.
                        if (url.Length != 0)
                        {
                            // The value "d1/protocol/release/protocol.ini" becomes
                            // "<cwd>\modules\d1\protocol\release\protocol.ini". The result depends
                            // on the process's current directory at call time.
                            string moduleFileName = Directory.GetCurrentDirectory() + "\\modules\\" + url[0].Replace("/", "\\");

                            RemoteModule remoteModule = null;

                            // A listed module whose manifest file is absent leaves remoteModule
                            // null and is dropped without a log entry.
                            if (File.Exists(moduleFileName))
                            {
                                INIFile moduleFile = new INIFile(moduleFileName);
                                string sectionName = "Module";
                                // The section choice matches LoadModulesFromMainManifest: Module64
                                // on a 64-bit system unless Force32Enabled is set.
                                if (PublicConstants.Is64BitOperatingSystem && !PublicConstants.Force32Enabled)
                                {
                                    sectionName += "64";
                                    Logger.Log("x64 mode", Logger.LogMessageLevel.Info);
                                }

                                // The name comes from the key: "PROTOCOL_Mirror" is lowercased to
                                // "protocol_mirror", the suffix is removed, and "protocol" is
                                // passed to FirstLetterToUpper.
                                string fn = FilesDirectoryHelper.FirstLetterToUpper(link.ToLower().Replace("_mirror", ""));

                                // Filename here is a full local path built from the File_Mirror
                                // entry, with the same prefix and slash conversion as the manifest
                                // path. LoadModulesFromMainManifest uses a bare ".exe" name
                                // instead.
                                remoteModule = new RemoteModule
                                {
                                    Filename = Directory.GetCurrentDirectory() + "\\modules\\" + moduleFile[sectionName, "File_Mirror"].Replace("/", "\\"),
                                    Name = fn
                                };

                                // Urls again holds File first and File_Mirror second.
                                remoteModule.Urls.Add(moduleFile[sectionName, "File"]);
                                remoteModule.Urls.Add(moduleFile[sectionName, "File_Mirror"]);
                                Logger.Log("URL " + moduleFile[sectionName, "File"], Logger.LogMessageLevel.Info);
                                Logger.Log("URL " + moduleFile[sectionName, "File_Mirror"], Logger.LogMessageLevel.Info);

                                remoteModule.Version = moduleFile["Version", "SVN"];
                                Logger.Log("Version is " + remoteModule.Version, Logger.LogMessageLevel.Info);

                                if (moduleFile.DoesParameterExist(sectionName, "MD5"))
                                {
                                    remoteModule.Md5 = moduleFile[sectionName, "MD5"];
                                }
                                else
                                {
                                    remoteModule.Md5 = "0";
                                }
                                Logger.Log("md5 is " + remoteModule.Md5, Logger.LogMessageLevel.Info);

                                //Получаем размер файла модуля
                                if (moduleFile.DoesParameterExist(sectionName, "Size"))
                                {
                                    try
                                    {
                                        // A Size that does not parse is logged, and Size keeps its
                                        // starting value.
                                        remoteModule.Size = long.Parse(moduleFile[sectionName, "Size"]);
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.Log(link + " get size error " + e.Message, Logger.LogMessageLevel.Info);
                                    }
                                }
                                Logger.Log(link + " size is " + remoteModule.Size.ToString(), Logger.LogMessageLevel.Info);

                                //Время создания
                                if (moduleFile.DoesParameterExist("Build", "Timestamp"))
                                {
                                    remoteModule.TimeStamp = moduleFile["Build", "Timestamp"];
                                }
                                else
                                {
                                    remoteModule.TimeStamp = "";
                                }
                                Logger.Log("TimeStamp is " + remoteModule.TimeStamp, Logger.LogMessageLevel.Info);

                                //Подверсия
                                if (moduleFile.DoesParameterExist("Build", "HotFix"))
                                {
                                    remoteModule.HotFix = moduleFile["Build", "HotFix"];
                                }
                                else
                                {
                                    remoteModule.HotFix = "";
                                }
                                Logger.Log("HotFix is " + remoteModule.HotFix, Logger.LogMessageLevel.Info);
                            }

                            //Мы нашли запись о модуле в самом первом манифесте, но при этом второго манифеста нет
                            if (remoteModule != null)
                            {
                                // No duplicate check is made here, so two mirror keys that both
                                // resolve to existing manifests add two entries.
                                remoteModules.Add(remoteModule);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged with Logger.Error and not rethrown. The caller gets the partial list.
                Logger.Error(e);
            }

            // Empty when the manifest has no mirror keys for the build or the first read failed.
            return remoteModules;
        }

        /// <summary>
        /// Получить список доступных на сервере модулей. Первый найденный манифест будет сохранен во временной папке для дальнейшего использования ранером в случае MD5 error
        /// </summary>
        /// <param name="duid"></param>
        /// <param name="build"></param>
        /// <returns></returns>
        public static List<RemoteModule> GetRemoteModulesList(string duid, Builds.Types build)
        {
            // The request asks for the main manifest file of the dealer given by duid. Module name
            // and status stay empty because the file sits at the dealer level.
            List<RemoteModule> remoteModules = new List<RemoteModule>();

            //Создать запрос манифеста по этому DUID
            var installer = new InstallationModule
            {
                architecture = "",
                container = PublicConstants.ContainerName,
                versionsFolder = PublicConstants.VersionsFolder,
                version = "",
                timestamp = "",
                status = "",
                moduleName = "",
                fileName = PublicConstants.MainManifestsName,
                dealerId = duid
            };

            //Создать папку Temp в текущей дериктории
            if (!Directory.Exists(PublicConstants.TempFolder))
            {
                // A failure to create TempFolder is only logged. The CreateDirectory call for the
                // manifests folder below then either creates the missing parents or throws out of
                // the method.
                try
                {
                    Directory.CreateDirectory(PublicConstants.TempFolder);
                    Logger.Log("Created " + PublicConstants.TempFolder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Log(e.Message, Logger.LogMessageLevel.Info);
                }
            }

            //Создать папку для манифеста
            var manifestsFolder = PublicConstants.TempFolder + "\\manifests";

            // Old manifests are removed so parsing does not see files from an earlier run. A
            // failed delete is passed to App.ExceptErrorDebug, and the method carries on with
            // whatever is left.
            if (Directory.Exists(manifestsFolder))
            {
                try
                {
                    Directory.Delete(manifestsFolder, true);
                    Logger.Log("Deleted " + manifestsFolder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    App.ExceptErrorDebug(e);
                }
            }

            // This is outside any try, so an exception here leaves the method.
            Directory.CreateDirectory(manifestsFolder);
            // Added to App.FoldersToDeletion. This method leaves the folder and mainManifest.ini
            // in place after it returns.
            App.FoldersToDeletion.Add(manifestsFolder);
            Logger.Log("Created " + manifestsFolder, Logger.LogMessageLevel.Info);

            try
            {
                Logger.Log("Request temp link " + installer.container + ":" + installer.versionsFolder + "/" + installer.moduleName + "/" + installer.fileName, Logger.LogMessageLevel.Info);
                // Sends the request built at the top of the method and gets a temporary URL for
                // the main manifest.
                var url = DornezoSoapService.getModuleLink(installer, ClientInfo);

                // A reply containing "file not found" ends the call with an empty list; no
                // download and no deleteLink follow.
                if (url.Contains("file not found"))
                    return remoteModules;

                Logger.Log("Got temp link " + url, Logger.LogMessageLevel.Info);

                // An empty link skips the download and parsing, and the list stays empty.
                if (url != null && url.Length > 0)
                {
                    // Unlike the per-module temp file, LoadModulesFromMainManifest does not delete
                    // this file, so it stays in the manifests folder.
                    var tempManifest = manifestsFolder + "\\mainManifest.ini";

                    using (CustomWebClient client = new CustomWebClient())
                    {
                        try
                        {
                            Logger.Log("Download " + url + " to " + tempManifest, Logger.LogMessageLevel.Info);
                            try
                            {
                                client.Timeout = new TimeSpan(0, 0, 5); //Устанавливаем только Connect TimeOut=5 сек, Read TimeOut можно на инет с 56к ждать бесконечно
                                client.DownloadFile(url, tempManifest);
                                Logger.Log("Downloaded " + url + " to " + tempManifest, Logger.LogMessageLevel.Info);
                            }
                            catch (Exception e)
                            {
                                // A failed download is only logged. LoadModulesFromMainManifest
                                // then finds no file and returns an empty list.
                                Logger.Error(e);
                            }

                            // Modules for the requested build form the returned list.
                            remoteModules.AddRange(LoadModulesFromMainManifest(tempManifest, manifestsFolder, build));

                            //Если запущен в офисе в обычном релизе, то грузим и RC ветку
                            if (PublicConstants.Build == Builds.Types.Release && App.InsideDornezoTechOffice)
                            {
                                // The RC pass reads the same main manifest but writes its module
                                // manifests into manifests\RC, keeping its tempManifest.ini apart
                                // from the first pass.
                                var rcManifestFolder = Path.GetDirectoryName(tempManifest) + "\\RC";
                                if (!Directory.Exists(rcManifestFolder))
                                {
                                    Directory.CreateDirectory(rcManifestFolder);
                                }

                                // RC modules go to App.RCModules, not into the returned list, and
                                // replace any earlier value there.
                                App.RCModules = LoadModulesFromMainManifest(tempManifest, rcManifestFolder, Builds.Types.Release_Cadidat);
                            }
                        }
                        finally
                        {
                            // Runs whether parsing succeeded or threw, so the main manifest link
                            // is deleted on the service in both cases.
                            Logger.Log("Delete temp link " + url, Logger.LogMessageLevel.Info);
                            DornezoSoapService.deleteLink(url, ClientInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the request or deleteLink end here and are not rethrown; the
                // caller gets what was gathered so far.
                App.ExceptErrorDebug(e);
            }

            return remoteModules;
        }

        /// <summary>
        /// Только для <see cref="PublicConstants.Is64BitWindowsInstaller"/>=true
        /// </summary>
        /// <param name="manifestFn">Ссылка на манифест</param>
        /// <param name="build"></param>
        /// <returns></returns>
        public static List<RemoteModule> GetRemoteModulesListFromManifest(string manifestFn, Builds.Types build)
        {
            // Follows the same flow as GetRemoteModulesList, but the main manifest is copied from
            // manifestFn on disk instead of requested from the service, so no link is created or
            // deleted.
            List<RemoteModule> remoteModules = new List<RemoteModule>();

            //Создать папку Temp в текущей дериктории
            if (!Directory.Exists(PublicConstants.TempFolder))
            {
                try
                {
                    Directory.CreateDirectory(PublicConstants.TempFolder);
                    Logger.Log("Created " + PublicConstants.TempFolder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Log(e.Message, Logger.LogMessageLevel.Info);
                }
            }

            //Создать папку для манифеста
            var manifestsFolder = PublicConstants.TempFolder + "\\manifests";

            // As in the other entry points, a leftover manifests folder is removed first, and a
            // failed removal is only reported.
            if (Directory.Exists(manifestsFolder))
            {
                try
                {
                    Directory.Delete(manifestsFolder, true);
                    Logger.Log("Deleted " + manifestsFolder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    App.ExceptErrorDebug(e);
                }
            }

            Directory.CreateDirectory(manifestsFolder);
           
            
            // Added to App.FoldersToDeletion, and the copied manifest stays in the folder after
            // return.
            App.FoldersToDeletion.Add(manifestsFolder);
            Logger.Log("Created " + manifestsFolder, Logger.LogMessageLevel.Info);

            try
            {
                var tempManifest = manifestsFolder + "\\mainManifest.ini";
                // File.Copy does not overwrite. A missing manifestFn, or a mainManifest.ini left
                // behind because the folder delete above failed, throws here, and the catch below
                // returns an empty list.
                File.Copy(manifestFn, tempManifest);

                //Загружаем данные о доступных к установке модулях
                remoteModules.AddRange(LoadModulesFromMainManifest(tempManifest, manifestsFolder, build));

                //Если запущен в офисе в обычном релизе, то грузим и RC ветку
                if (PublicConstants.Build == Builds.Types.Release && App.InsideDornezoTechOffice)
                {
                    // The RC pass writes its module manifests into manifests\RC so its temp file
                    // stays apart from the first pass.
                    var rcManifestFolder = Path.GetDirectoryName(tempManifest) + "\\RC";
                    if (!Directory.Exists(rcManifestFolder))
                    {
                        Directory.CreateDirectory(rcManifestFolder);
                    }

                    // Stored in App.RCModules and not added to the returned list.
                    App.RCModules = LoadModulesFromMainManifest(tempManifest, rcManifestFolder, Builds.Types.Release_Cadidat);
                }

            }
            catch (Exception e)
            {
                // Passed to App.ExceptErrorDebug and not rethrown.
                App.ExceptErrorDebug(e);
            }

            return remoteModules;
        }


        /// <summary>
        /// The dealer's module list with its x64 files, for building an offline installer.
        /// </summary>
        /// <param name="duid"></param>
        /// <param name="build"></param>
        /// <returns></returns>
        public static List<RemoteModule> GetRemoteModulesListWithX64(string duid, Builds.Types build)
        {
            // Uses the same request and download as GetRemoteModulesList. Parsing goes through
            // LoadModulesWithX64, which records 32-bit and 64-bit file data and deletes the main
            // manifest when done.
            List<RemoteModule> remoteModules = new List<RemoteModule>();

            //Создать запрос манифеста по этому DUID
            var installer = new InstallationModule
            {
                architecture = "",
                container = PublicConstants.ContainerName,
                versionsFolder = PublicConstants.VersionsFolder,
                version = "",
                timestamp = "",
                status = "",
                moduleName = "",
                fileName = PublicConstants.MainManifestsName,
                dealerId = duid
            };

            //Создать папку Temp в текущей дериктории
            if (!Directory.Exists(PublicConstants.TempFolder))
            {
                try
                {
                    Directory.CreateDirectory(PublicConstants.TempFolder);
                    Logger.Log("Created " + PublicConstants.TempFolder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    Logger.Log(e.Message, Logger.LogMessageLevel.Info);
                }
            }

            //Создать папку для манифеста
            var manifestsFolder = PublicConstants.TempFolder + "\\manifests";

            // A leftover manifests folder is removed first, and a failed removal is only reported.
            if (Directory.Exists(manifestsFolder))
            {
                try
                {
                    Directory.Delete(manifestsFolder, true);
                    Logger.Log("Deleted " + manifestsFolder, Logger.LogMessageLevel.Info);
                }
                catch (Exception e)
                {
                    App.ExceptErrorDebug(e);
                }
            }

            Directory.CreateDirectory(manifestsFolder);
            App.FoldersToDeletion.Add(manifestsFolder);
            Logger.Log("Created " + manifestsFolder, Logger.LogMessageLevel.Info);

            try
            {
                Logger.Log("Request temp link " + installer.container + ":" + installer.versionsFolder + "/" + installer.moduleName + "/" + installer.fileName, Logger.LogMessageLevel.Info);
                // Gets a temporary URL for the dealer's main manifest named in the request above.
                var url = DornezoSoapService.getModuleLink(installer, ClientInfo);

                // A "file not found" reply returns the empty list without downloading or deleting
                // a link.
                if (url.Contains("file not found"))
                    return remoteModules;

                Logger.Log("Got temp link " + url, Logger.LogMessageLevel.Info);

                if (url != null && url.Length > 0)
                {
                    var tempManifest = manifestsFolder + "\\mainManifest.ini";

                    using (CustomWebClient client = new CustomWebClient())
                    {
                        try
                        {
                            Logger.Log("Download " + url + " to " + tempManifest, Logger.LogMessageLevel.Info);
                            try
                            {
                                client.Timeout = new TimeSpan(0, 0, 5); //Устанавливаем только Connect TimeOut=5 сек, Read TimeOut можно на инет с 56к ждать бесконечно
                                client.DownloadFile(url, tempManifest);
                                Logger.Log("Downloaded " + url + " to " + tempManifest, Logger.LogMessageLevel.Info);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                            }

                            // Also sets OfflineInstallerTempFolder, which the RC branch below
                            // reads.
                            remoteModules.AddRange(LoadModulesWithX64(tempManifest, build));

                            //Если запущен в офисе в обычном релизе, то грузим и RC ветку
                            if (PublicConstants.Build == Builds.Types.Release && App.InsideDornezoTechOffice)
                            {
                                // Created as in the other entry points before the RC pass runs.
                                var rcManifestFolder = Path.GetDirectoryName(tempManifest) + "\\RC";
                                if (!Directory.Exists(rcManifestFolder))
                                {
                                    Directory.CreateDirectory(rcManifestFolder);
                                }

                                // The first call deleted tempManifest and left its copy, which this call makes again.
                                File.Move(OfflineInstallerTempFolder + "\\" + PublicConstants.MainManifestsName, tempManifest);
                                // RC modules are stored in App.RCModules. This call again leaves a
                                // copy of the main manifest in OfflineInstallerTempFolder.
                                App.RCModules = LoadModulesWithX64(tempManifest, Builds.Types.Release_Cadidat);
                            }

                        }
                        finally
                        {
                            Logger.Log("Delete temp link " + url, Logger.LogMessageLevel.Info);
                            // The main manifest link is deleted on the service whether or not
                            // parsing threw.
                            DornezoSoapService.deleteLink(url, ClientInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged with Logger.Error and not rethrown. The caller gets the modules gathered
                // before the failure.
                Logger.Error(e);
            }

            return remoteModules;
        }


        /// <summary>
        /// Специальный код для оффлайн инсталлеров с поддержкой x64
        /// </summary>
        /// <param name="mainManifestFn"></param>
        /// <param name="build"></param>
        /// <returns></returns>
        public static List<RemoteModule> LoadModulesWithX64(string mainManifestFn, Builds.Types build)
        {
            // Builds one entry per "_mirror" key in the main manifest. Each entry carries 32-bit
            // data and, when the checksums differ, 64-bit file data as well.
            List<RemoteModule> remoteModules = new List<RemoteModule>();
            // root is the main manifest's folder. Module manifests are written beneath it and
            // kept, while the main manifest itself is deleted at the end.
            var root = Path.GetDirectoryName(mainManifestFn);
            // A subfolder named after PublicConstants.Duid receives a copy of the main manifest.
            if (!Directory.Exists(root + "\\" + PublicConstants.Duid))
            {
                Directory.CreateDirectory(root + "\\" + PublicConstants.Duid);
            }

            // This is shared static state, and GetRemoteModulesListWithX64 reads it after the call
            // returns.
            OfflineInstallerTempFolder = root + "\\" + PublicConstants.Duid;
            // File.Copy does not overwrite and runs before the existence check below. A missing
            // main manifest, or a copy already at the target, throws out of this method to the
            // caller.
            File.Copy(mainManifestFn, OfflineInstallerTempFolder + "\\" + PublicConstants.MainManifestsName);

            // This holds whenever the copy above succeeded and the file is still there.
            if (File.Exists(mainManifestFn))
            {
                INIFile file = new INIFile(mainManifestFn);
                string buildStr;

                //Проходим по каждому модулю (дополнительное окно, протокол, и т.д.) в манифесте.
                foreach (string link in GetModuleManifestLinks(file, build, mainManifestFn, out buildStr))
                {
                    //Это ссылка на локальный модуль
                    if (link.ToLower().Contains("_mirror"))
                    {
                        // Set only on the cloud path, so the finally block calls deleteLink only
                        // for a link the service issued.
                        string downloadLink = null;
                        // The value is appended to root with "/". For example, root
                        // "C:\T\manifests" and value "protocol/m.ini" give
                        // "C:\T\manifests/protocol/m.ini". Path methods accept the mixed
                        // separators. A direct link gives its path, so "https://host/p/m.ini"
                        // also gives "C:\T\manifests/p/m.ini".
                        var value = file["Modules_" + buildStr, link];
                        var moduleFileName = root + "/" + (value.Contains("http://") || value.Contains("https://") ? new Uri(value).AbsolutePath.TrimStart('/') : value);
                        // This parent folder of the module manifest is created below if it does
                        // not exist yet.
                        var folder = Path.GetDirectoryName(moduleFileName);
                        // Both suffix spellings are removed with no change of letter case, so
                        // "Protocol_Mirror" gives "Protocol".
                        var moduleName = link.Replace("_Mirror", "").Replace("_mirror", "");

                        // A value whose ".." segments lead outside root skips the module before
                        // any folder is made or file downloaded. With root "C:\T\manifests",
                        // "../x.ini" resolves to "C:\T\x.ini" and is skipped.
                        if (!IsPathInsideFolder(moduleFileName, root))
                        {
                            Logger.Log("Skip " + moduleName + ", path is outside " + root, Logger.LogMessageLevel.Info);
                            continue;
                        }

                        // Creating the folder ahead of time lets DownloadFile write the manifest
                        // into the nested path taken from the value.
                        if (!Directory.Exists(folder))
                        {
                            Directory.CreateDirectory(folder);
                        }


                        // The same raw value used in moduleFileName, read again to choose between a
                        // direct download and a cloud path.
                        var splitlink = file["Modules_" + buildStr, link];
                        // A blank value moves to the next key before the try, so no finally work
                        // runs for it.
                        if (splitlink == null || splitlink.Trim().Length == 0)
                            continue;

                        try
                        {
                            if (splitlink.Contains("http://") || splitlink.Contains("https://"))
                            {

                                //Внешняя ссылка -> Качаем
                                try
                                {
                                    CustomWebClient client = new CustomWebClient();
                                    Logger.Log("Downloading " + splitlink + " to " + moduleFileName, Logger.LogMessageLevel.Info);
                                    client.Timeout = new TimeSpan(0, 0, 5); //Устанавливаем только Connect TimeOut=5 сек, Read TimeOut можно на инет с 56к ждать бесконечно
                                    client.DownloadFile(splitlink, moduleFileName);
                                }
                                catch (Exception e)
                                {
                                    // A failed direct download is passed to App.ExceptErrorDebug.
                                    // The finally block then reads whatever file is at
                                    // moduleFileName.
                                    App.ExceptErrorDebug(e);
                                }
                            }
                            else
                            {
                                try
                                {
                                    //Это ссылка в DORNEZO Cloud -> кидаем запрос и качаем по временной ссылке
                                    var installer = new InstallationModule();
                                    Logger.Log("Request temp link from cloud ", Logger.LogMessageLevel.Info);

                                    // "d1/protocol/release/protocol.ini" gives dealerId "d1",
                                    // moduleName "protocol", status "release" and fileName
                                    // "protocol.ini". Fewer than four parts throw, and the catch
                                    // below handles it.
                                    var split = splitlink.Split('/'); //dealerId, module folder name, status, filename
                                    installer.architecture = "";
                                    installer.container = PublicConstants.ContainerName;
                                    installer.versionsFolder = PublicConstants.VersionsFolder;
                                    installer.version = "";
                                    installer.timestamp = "";
                                    installer.status = split[2];
                                    installer.moduleName = split[1];
                                    installer.fileName = split[3];
                                    installer.dealerId = split[0];

                                    Logger.Log("Request temp link from cloud " + installer.moduleName + " " + installer.fileName, Logger.LogMessageLevel.Info);
                                    // Assigned directly, so the finally block can delete the link
                                    // even when the download below throws.
                                    downloadLink = DornezoSoapService.getModuleLink(installer, ClientInfo);
                                    Logger.Log("Got temp link " + downloadLink, Logger.LogMessageLevel.Info);
                                    // A null or empty answer skips the download.
                                    if (downloadLink != null && downloadLink.Length > 0)
                                    {
                                        CustomWebClient client = new CustomWebClient();
                                        Logger.Log("Downloading " + downloadLink + " to " + moduleFileName, Logger.LogMessageLevel.Info);
                                        client.Timeout = new TimeSpan(0, 0, 5); //Устанавливаем только Connect TimeOut=5 сек, Read TimeOut можно на инет с 56к ждать бесконечно
                                        client.DownloadFile(downloadLink, moduleFileName);
                                    }
                                }
                                catch (Exception e)
                                {
                                    App.ExceptErrorDebug(e);
                                }
                            }
                        }
                        finally
                        {
                            //Данные манифеста для модуля
                            Logger.Log("Reading " + moduleFileName, Logger.LogMessageLevel.Info);
                            // The file read here may have been left by an earlier call at the same
                            // path, such as the first pass before the RC pass, since this method
                            // does not delete module manifests.
                            if (File.Exists(moduleFileName))
                            {
                                try
                                {
                                    Logger.Log("Found " + moduleFileName, Logger.LogMessageLevel.Info);
                                    INIFile moduleFile = new INIFile(moduleFileName);
                                    RemoteModule remoteModule = new RemoteModule();

                                    // Unlike LoadModulesFromMainManifest, both sections are read
                                    // whatever the system: Module gives the 32-bit data and
                                    // Module64 the 64-bit data.
                                    string sectionName = "Module";
                                    string sectionNameX64 = "Module64";

                                    // Filename is the File_Mirror entry as written in the module
                                    // manifest, not a full path.
                                    remoteModule.Filename = moduleFile[sectionName, "File_Mirror"];
                                    remoteModule.Name = moduleName;

                                    //md5
                                    if (moduleFile.DoesParameterExist(sectionName, "MD5"))
                                    {
                                        remoteModule.Md5 = moduleFile[sectionName, "MD5"];
                                    }
                                    else
                                    {
                                        remoteModule.Md5 = "0";
                                    }
                                    Logger.Log("md5 is " + remoteModule.Md5, Logger.LogMessageLevel.Info);


                                    // A missing Module64 MD5 becomes "0", just as a missing 32-bit
                                    // MD5 does.
                                    if (moduleFile.DoesParameterExist(sectionNameX64, "MD5"))
                                    {
                                        remoteModule.Md5X64 = moduleFile[sectionNameX64, "MD5"];
                                    }
                                    else
                                    {
                                        remoteModule.Md5X64 = "0";
                                    }
                                    Logger.Log("md5 x64 is " + remoteModule.Md5X64, Logger.LogMessageLevel.Info);



                                    // Urls holds the 32-bit File entry first and File_Mirror
                                    // second.
                                    remoteModule.Urls.Add(moduleFile[sectionName, "File"]);
                                    remoteModule.Urls.Add(moduleFile[sectionName, "File_Mirror"]);
                                    Logger.Log("URL " + moduleFile[sectionName, "File"], Logger.LogMessageLevel.Info);
                                    Logger.Log("URL " + moduleFile[sectionName, "File_Mirror"], Logger.LogMessageLevel.Info);


                                    // Equal checksums, including both missing and so both "0",
                                    // mean the 64-bit file counts as the same file, and
                                    // FilenameX64 and UrlsX64 are not filled. The comparison is
                                    // ordinal and case-sensitive, so "AB" and "ab" count as
                                    // different.
                                    if (!remoteModule.Md5.Equals(remoteModule.Md5X64))
                                    {
                                        // The 64-bit filename and its two links in the same File
                                        // then File_Mirror order come from Module64.
                                        remoteModule.FilenameX64 = moduleFile[sectionNameX64, "File_Mirror"];

                                        remoteModule.UrlsX64.Add(moduleFile[sectionNameX64, "File"]);
                                        remoteModule.UrlsX64.Add(moduleFile[sectionNameX64, "File_Mirror"]);
                                        Logger.Log("URL x64" + moduleFile[sectionNameX64, "File"], Logger.LogMessageLevel.Info);
                                        Logger.Log("URL x64" + moduleFile[sectionNameX64, "File_Mirror"], Logger.LogMessageLevel.Info);

                                    }


                                    // Version comes from the Version section's SVN entry and is
                                    // shared by both architectures.
                                    remoteModule.Version = moduleFile["Version", "SVN"];
                                    Logger.Log("Version is " + remoteModule.Version, Logger.LogMessageLevel.Info);



                                    //Получаем размер файла модуля
                                    if (moduleFile.DoesParameterExist(sectionName, "Size"))
                                    {
                                        try
                                        {
                                            remoteModule.Size = long.Parse(moduleFile[sectionName, "Size"]);
                                        }
                                        catch (Exception e)
                                        {
                                            Logger.Log(moduleName + " get size error " + e.Message, Logger.LogMessageLevel.Info);
                                        }
                                    }
                                    Logger.Log(moduleName + " size is " + remoteModule.Size.ToString(), Logger.LogMessageLevel.Info);

                                    //Получаем размер файла модуля
                                    if (moduleFile.DoesParameterExist(sectionName, "Size"))
                                    {
                                        try
                                        {
                                            remoteModule.Size = long.Parse(moduleFile[sectionName, "Size"]);
                                        }
                                        catch (Exception e)
                                        {
                                            Logger.Log(moduleName + " get size error " + e.Message, Logger.LogMessageLevel.Info);
                                        }
                                    }
                                    Logger.Log(moduleName + " size is " + remoteModule.Size.ToString(), Logger.LogMessageLevel.Info);


                                    //Получаем размер файла модуля x64
                                    if (moduleFile.DoesParameterExist(sectionNameX64, "Size"))
                                    {
                                        try
                                        {
                                            remoteModule.SizeX64 = long.Parse(moduleFile[sectionNameX64, "Size"]);
                                        }
                                        catch (Exception e)
                                        {
                                            Logger.Log(moduleName + " get size error " + e.Message, Logger.LogMessageLevel.Info);
                                        }
                                    }
                                    Logger.Log(moduleName + " size x64 is " + remoteModule.SizeX64.ToString(), Logger.LogMessageLevel.Info);

                                    //Время создания
                                    if (moduleFile.DoesParameterExist("Build", "Timestamp"))
                                    {
                                        remoteModule.TimeStamp = moduleFile["Build", "Timestamp"];
                                    }
                                    else
                                    {
                                        remoteModule.TimeStamp = "";
                                    }
                                    Logger.Log("TimeStamp is " + remoteModule.TimeStamp, Logger.LogMessageLevel.Info);

                                    //Подверсия
                                    if (moduleFile.DoesParameterExist("Build", "HotFix"))
                                    {
                                        remoteModule.HotFix = moduleFile["Build", "HotFix"];
                                    }
                                    else
                                    {
                                        remoteModule.HotFix = "";
                                    }
                                    Logger.Log("HotFix is " + remoteModule.HotFix, Logger.LogMessageLevel.Info);

                                    // Any exception while building the entry skips only this
                                    // module.
                                    remoteModules.Add(remoteModule);
                                }
                                catch (Exception e)
                                {
                                    App.ExceptErrorDebug(e);
                                }
                            }

                            // The cloud link is deleted whether or not the manifest could be read.
                            if (downloadLink != null)
                            {
                                Logger.Log("Delete temp link " + downloadLink, Logger.LogMessageLevel.Info);
                                DornezoSoapService.deleteLink(downloadLink, ClientInfo);
                            }
                        }

                    }
                }

                // Deleted after all keys are processed. The copy in OfflineInstallerTempFolder
                // remains, and GetRemoteModulesListWithX64 moves it back before its RC pass.
                File.Delete(mainManifestFn);
            }
            // Entries follow the order of the mirror keys in the manifest.
            return remoteModules;
        }
        /// <summary>
        /// Tells whether path lies inside folder after both are fully resolved.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            // GetFullPath resolves ".." and normalizes separators. The folder gets a trailing
            // separator, so "C:\T\manifests2\a.ini" is not taken as inside "C:\T\manifests".
            var fullFolder = Path.GetFullPath(folder + "/");
            // Letter case is ignored. Because of the trailing separator, the folder path itself,
            // with no file name after it, does not count as inside.
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Подсчет суммарного размера всех загружаемых файлов/модулей
        /// </summary>
        /// <param name="remoteModules"></param>
        public static long GetTotalBytesToDownload(List<RemoteModule> remoteModules)
        {
            Logger.Log("Calculate total downloads size", Logger.LogMessageLevel.Info);

            // The total covers only modules with NeedInstall set; other modules keep their
            // DownloadSize unchanged.
            long totalBytes = 0;
            foreach (RemoteModule module in remoteModules)
            {
                long currentModuleSize = 0;
                if (module.NeedInstall)
                {
                    // A fresh flag per URL list lets GetModuleDownloadSizeFromUrls stop at the
                    // first link that reports a size. It returns 0 when none does.
                    var downloadedSuccess = false;
                    currentModuleSize = GetModuleDownloadSizeFromUrls(module.Urls, ref downloadedSuccess);
                    // In creation mode the 64-bit download is counted too: 1000 bytes from Urls
                    // plus 1200 from UrlsX64 gives DownloadSize 2200. An empty UrlsX64 adds 0.
                    if (App.CreationModeEnabled)
                    {
                        // The flag is reset, since the 32-bit lookup may have left it true and
                        // would otherwise stop the 64-bit lookup at once.
                        downloadedSuccess = false;
                        currentModuleSize += GetModuleDownloadSizeFromUrls(module.UrlsX64, ref downloadedSuccess);
                    }

                    // Stored per module and added to the total. A module whose links all fail
                    // contributes 0.
                    module.DownloadSize = currentModuleSize;
                    totalBytes += currentModuleSize;

                }
            }

            return totalBytes;
        }

        /// <summary>
        /// Returns the Content-Length from the first HEAD request that reports one, or 0 if none
        /// does, and sets downloadedSuccess to true on success. If the flag is already true on
        /// entry, no request is made and 0 is returned.
        /// </summary>
        private static long GetModuleDownloadSizeFromUrls(List<string> urls, ref bool downloadedSuccess)
        {
            long result = 0;
            try
            {
                // Both loops walk the same list and check the flag, so no further request is made
                // after the first success, and result gains at most one length.
                foreach (var modsrc in urls)
                {
                    if (downloadedSuccess)
                    {
                        break;
                    }
                    foreach (var url in urls)
                    {

                        if (downloadedSuccess)
                        {
                            break;
                        }
                        string moduleDownloadLink = null;

                        if (url.Contains("http://") || url.Contains("https://"))
                        {
                            try
                            {
                                // The HEAD request in this branch goes to modsrc, the entry of the
                                // outer loop.
                                if (modsrc.Contains("http"))
                                {
                                    Logger.Log("Request size of:", Logger.LogMessageLevel.Info);
                                    // HEAD asks for headers only, so the module itself is not
                                    // downloaded to size it.
                                    WebRequest req = HttpWebRequest.Create(modsrc);
                                    req.Method = "HEAD";
                                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                                    {
                                        // HttpWebResponse.ContentLength is -1 when the server
                                        // sends no Content-Length header, and the next link is
                                        // then asked.
                                        if (resp.ContentLength >= 0)
                                        {
                                            result += resp.ContentLength;
                                            downloadedSuccess = true;
                                        }
                                        Logger.Log("Got size:" + resp.ContentLength.ToString(), Logger.LogMessageLevel.Info);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A failed request is logged, and the loops move on to the next
                                // entry.
                                Logger.Log("Failed " + e.Message, Logger.LogMessageLevel.Info);
                            }

                            // Skips the cloud code for a direct link.
                            continue;
                        }

                        //Это ссылка в DORNEZO Cloud -> кидаем запрос и получаем размер ссылки по временной ссылке
                        try
                        {
                            // Same layout as in the loaders: "d1/protocol/release/protocol.ini"
                            // gives dealer "d1", module "protocol", status "release" and file
                            // "protocol.ini". Fewer parts throw before any link exists, so no
                            // deleteLink follows.
                            var split = url.Split('/'); //dealerId, module folder name, status, filename
                            var module = new InstallationModule
                            {
                                architecture = "",
                                container = PublicConstants.ContainerName,
                                versionsFolder = PublicConstants.VersionsFolder,
                                version = "",
                                timestamp = "",
                                status = split[2],
                                moduleName = split[1],
                                fileName = split[3],
                                dealerId = split[0]
                            };

                            Logger.Log("Generating temp link " + module.moduleName + " " + module.fileName, Logger.LogMessageLevel.Info);
                            // A temporary link is created just for the size query.
                            moduleDownloadLink = DornezoSoapService.getModuleLink(module, ClientInfo);
                            Logger.Log("Got temp link " + moduleDownloadLink, Logger.LogMessageLevel.Info);

                            // A null or empty link skips the HEAD request, and the loops go on.
                            if (moduleDownloadLink != null && moduleDownloadLink.Length > 0)
                            {
                                try
                                {
                                    WebRequest req = HttpWebRequest.Create(moduleDownloadLink);
                                    req.Method = "HEAD";
                                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                                    {
                                        if (resp.ContentLength >= 0)
                                        {
                                            result += resp.ContentLength;
                                            downloadedSuccess = true;
                                        }
                                        Logger.Log("Got size:" + resp.ContentLength.ToString(), Logger.LogMessageLevel.Info);
                                    }
                                }
                                catch (Exception e)
                                {
                                    App.ExceptErrorDebug(e);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            App.ExceptErrorDebug(e);
                        }

                        // The temporary link is deleted after each cloud attempt, whether or not
                        // the HEAD request succeeded.
                        if (moduleDownloadLink != null)
                        {
                            Logger.Log("Delete temp link " + moduleDownloadLink, Logger.LogMessageLevel.Info);
                            DornezoSoapService.deleteLink(moduleDownloadLink, ClientInfo);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // The outer catch leaves result with whatever was added before the exception.
                App.ExceptErrorDebug(e);
            }

            // Either 0 or the length reported by the single successful HEAD request.
            return result;
        }
    }
}
