// Stand-in for SAP .NET Connector (sapnco.dll, SAP's closed library): only the types and members that
// MyBackendConfig uses. It keeps the registered destination configuration and builds destinations from its
// parameters; it does not connect to an SAP system.
using System;
using System.Collections.Generic;

namespace SAP.Middleware.Connector
{
    /// <summary>Logon parameters of a destination (ASHOST, SYSNR, USER, ...).</summary>
    public class RfcConfigParameters : Dictionary<string, string>
    {
    }

    public interface IDestinationConfiguration
    {
        RfcConfigParameters GetParameters(string destinationName);

        bool ChangeEventsSupported();

        event RfcDestinationManager.ConfigurationChangeHandler ConfigurationChanged;
    }

    public class RfcDestination
    {
        internal RfcDestination(string name, RfcConfigParameters parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; private set; }

        public RfcConfigParameters Parameters { get; private set; }
    }

    public static class RfcDestinationManager
    {
        public delegate void ConfigurationChangeHandler(string destinationName, EventArgs args);

        private static IDestinationConfiguration configuration;

        public static void RegisterDestinationConfiguration(IDestinationConfiguration config)
        {
            if (configuration != null) throw new InvalidOperationException("a destination configuration is already registered");
            configuration = config;
        }

        public static void UnregisterDestinationConfiguration(IDestinationConfiguration config)
        {
            if (configuration != config) throw new InvalidOperationException("this destination configuration is not registered");
            configuration = null;
        }

        public static RfcDestination GetDestination(string destinationName)
        {
            if (configuration == null) throw new InvalidOperationException("no destination configuration is registered");
            RfcConfigParameters parameters = configuration.GetParameters(destinationName);
            if (parameters == null) throw new ArgumentException("destination " + destinationName + " is not configured");
            return new RfcDestination(destinationName, parameters);
        }
    }
}
