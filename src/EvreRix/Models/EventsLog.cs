/*
 * Reports a completed installation to the remote SOAP service with the product name, version,
 * build and dealer id, and never lets a failure reach the caller.
 */
using System;
using EvreRix.Helpers.Modules;
using EvreRix.ServiceReference;
using SharedSources;

namespace EvreRix.Models
{
    public class EventsLog
    {
        /// <summary>
        /// Records a finished installation with the vendor's service. A failure is only logged.
        /// </summary>
        public static void MakeInstallEvent()
        {
            try
            {
                ProductInfo productInfo = new ProductInfo
                {
                    productName = PublicConstants.DistribName,
                    version = PublicConstants.CamVersion,
                    build = PublicConstants.GetBuildString(),
                    dealerId = PublicConstants.Duid
                };
                // The service's answer is only written to the log; a false result is not treated
                // as an error.
                bool registered = RemoteModulesManager.DornezoSoapService.registerInstallation(productInfo, RemoteModulesManager.ClientInfo);
                Logger.Log("Install event registered: " + registered, Logger.LogMessageLevel.Info);
            }
            catch (Exception e)
            {
                // Network or service faults stop here, so installation goes on regardless.
                Logger.Error(e);
            }
        }
    }
}
