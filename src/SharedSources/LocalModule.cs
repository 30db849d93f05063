/*
 * Describes a component already installed on this machine, as recorded in one registry subkey. The
 * RegistryKey constructor copies the install and uninstall command lines, version and timestamp
 * from that key, and RegistryHelper.DeleteComponentInfo later removes the subkey named by Name.
 */
using Microsoft.Win32;
using System;
namespace SharedSources
{
	public class LocalModule
	{
		#region Field
		public string Name { get; set; } = "";
		public string FilenameUninst { get; set; } = "";
		public string CmdLnInst { get; set; } = "";
		public string CmdLnUninst { get; set; } = "";
		public string Timestamp { get; set; } = "";
		public string Version { get; set; } = "";
		public string RegistryKey { get; set; } = "";
		#endregion
		#region Constructor
		public LocalModule()
		{
		}
		public LocalModule(RegistryKey rk)
		{
			try
			{
				// Convert.ToString turns a missing value (null) into an empty string. An exception
				// stops the copy partway and is swallowed, leaving the remaining properties at
				// their defaults; Name is not read here.
				CmdLnInst = Convert.ToString(rk.GetValue("CmdLine"));
				CmdLnUninst = Convert.ToString(rk.GetValue("uninstallParameters"));
				FilenameUninst = Convert.ToString(rk.GetValue("Remote"));
				Timestamp = Convert.ToString(rk.GetValue("timestamp"));
				Version = Convert.ToString(rk.GetValue("version"));
				RegistryKey = rk.Name;
				Logger.Log("Loaded " + this.ToString(), Logger.LogMessageLevel.Info);
			}
			catch (Exception)
			{
			}
		}
		#endregion
		#region Public methods
		public bool NeedCheckUninstallTime()
		{
			return PublicConstants.Duid.ToLower().Equals("ru") && Name.ToLower().Equals("localization");
		}
		public override string ToString()
		{
			return
				"name=" + Name + "; " +
				"filenameUninst=" + FilenameUninst + "; " +
				"cmdLnInst=" + CmdLnInst + "; " +
				"CmdLnUninst=" + CmdLnUninst + "; " +
				"TimeStamp=" + Timestamp + "; " +
				"version=" + Version + "; " +
				"registryKey=" + RegistryKey;
		}
		#endregion
	}
}
