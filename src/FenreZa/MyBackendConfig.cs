/*
 * Supplies SAP NCo connection parameters for the single destination name "DEV" and keeps the
 * RfcDestination obtained from them in a static field. GetDestination registers a fresh instance
 * of this class with RfcDestinationManager, fetches the destination and unregisters it again.
 * Every later call, from any instance, gets the cached object.
 */
using SAP.Middleware.Connector;
using System;

namespace FenreZa
{
    public class MyBackendConfig : IDestinationConfiguration
    {
        /// <summary>
        /// Shared by every instance; it stays null until the first GetDestination call.
        /// </summary>
        public static RfcDestination prd = null;
        private static readonly object locker = new object();

        public RfcDestination GetDestination()
        {
            // The lock covers the null check and its whole body, so concurrent first calls
            // register and fetch only once.
            lock (locker)
            if (prd == null)
            {
                IDestinationConfiguration configuration = new MyBackendConfig();
                RfcDestinationManager.RegisterDestinationConfiguration(configuration);
                // GetDestination reads parameters through GetParameters below, which is why the
                // registration must stay in place until this call returns.
                prd = RfcDestinationManager.GetDestination("DEV");
                RfcDestinationManager.UnregisterDestinationConfiguration(configuration);

            }
            return prd;
        }


        public RfcConfigParameters GetParameters(string destinationName)
        {
            // Any name other than "DEV" gets null.
            if ("DEV".Equals(destinationName))
            {
                RfcConfigParameters parms = new RfcConfigParameters();

                parms.Add("ASHOST", "203.0.113.10"); //ASHOST=<host of ABAP instance>
                parms.Add("SYSNR", "00"); //SYSNR=<system number of ABAP instance>
                parms.Add("USER", "RFC_USER"); //USER=<user ID>
                parms.Add("PASSWD", "<SAP_PASSWORD>"); //PASSWD=<user password>
                parms.Add("CLIENT", "800"); //CLIENT=<client of ABAP instance>
                parms.Add("LANG", "ZH"); //LANG=<login language>
                parms.Add("POOL_SIZE", "5"); //POOL_SIZE=<integer>
                parms.Add("MAX_POOL_SIZE", "10"); //MAX_POOL_SIZE=<integer>
                parms.Add("IDLE_TIMEOUT", "60"); //IDLE_TIMEOUT=<time in s>  

                return parms;
            }
            else
                return null;
        }

        /// <summary>
        /// Returning false tells NCo that this configuration raises no change events.
        /// </summary>
        public bool ChangeEventsSupported()
        {
            return false;
        }


        public event RfcDestinationManager.ConfigurationChangeHandler ConfigurationChanged;
    }
}
