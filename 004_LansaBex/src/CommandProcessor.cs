/*
 * Runs JSON-encoded agent commands and wraps each outcome in an AgentResponse. ExecuteJsonCommand
 * parses the request and first calls CheckAgainstWhiteList, which checks the target host and its
 * certificate hash against entries loaded from allowed_hosts.txt. It then calls
 * ExecuteMethodByName, which finds a public method of CommandMethods by name, maps the JSON args
 * onto its parameters and invokes it on a new instance. Any exception from these steps becomes a
 * FAILED response instead of being thrown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace LansaBex
{
    internal class CommandProcessor
    {
        private AgentLogger logger;
        private AurenaAgentTrayApp app;
        /// <summary>
        /// Read from the working directory when the object is built, so a missing file makes the
        /// constructor throw; each line is expected as "url,thumbprint".
        /// </summary>
        private List<string> whiteList = File.ReadAllLines("allowed_hosts.txt").ToList();
        public CommandProcessor(AgentLogger logger, AurenaAgentTrayApp app) {
            this.logger = logger;
            this.app = app;
        }

        public AgentResponse ExecuteJsonCommand(string json) {
            AgentResponse agentResponse = new AgentResponse();
            if(json != null)
            {
                // The request and command fields are read before the try block, so a missing
                // command or context throws to the caller rather than producing a FAILED response.
                dynamic request = JsonConvert.DeserializeObject(json);
                string method = request.command.name;
                AgentContext context = new AgentContext(request.context);
                dynamic args = request.command.args;
                string version = request.command.requiredversion;
                // An empty command name returns a response with no fields set rather than null.
                if(!(string.IsNullOrEmpty(method)))
                {
                    logger.log("Executing method:" + method);
                    agentResponse.method = method;
                    try
                    {
                        CheckAgainstWhiteList(request);
                        // version goes in holding requiredversion and comes back as the class's
                        // VERSION; it is set before the method is invoked, so a failure inside the
                        // command still reports it.
                        agentResponse.value = ExecuteMethodByName(method, args, context, ref version);
                        agentResponse.status = "SUCCESS";
                        agentResponse.version = version;
                        agentResponse.guid = context.guid;
                        logger.log("Execution SUCCESSFUL!");
                    }
                    catch (Exception e)
                    {
                        // Invoke wraps errors from the command in an outer exception, so the inner
                        // message is the one the command raised.
                        agentResponse.value = e.InnerException != null ? e.InnerException.Message : e.Message;
                        agentResponse.status = "FAILED";
                        agentResponse.version = version;
                        agentResponse.guid = context.guid;
                        logger.log("Execution FAILED! " + agentResponse.value);
                    }
                }
                return agentResponse;
            }
            return null;
        }


        [STAThread]
        private dynamic ExecuteMethodByName(string method, dynamic args, dynamic context, ref string version)
        {
            Type type = Type.GetType("LansaBex.CommandMethods");
            // A fresh instance is built for every command and takes the request context, so no
            // per-call state survives between commands.
            dynamic instance = Activator.CreateInstance(type, logger, context, app);

            // Only public methods are found this way, and overloaded names make the lookup throw.
            var methodInfo = type.GetMethod(method);

            if (methodInfo == null)
            {
                throw new Exception("Illegal Agent Command: The command was not found. Either you have misspelled it or you do not have access to execute it.");
            }

            // If args is a JSON array, map its items to the method parameters by position
            if (args is JArray)
            {
                List<object> positionalArgs = new List<object>();
                int index = 0;

                foreach (var parameter in methodInfo.GetParameters())
                {
                    if (index < args.Count)
                    {
                        positionalArgs.Add(args[index].ToObject(parameter.ParameterType));
                    }
                    else
                    {
                        // The empty string is passed whatever the parameter type is.
                        positionalArgs.Add(string.Empty);  // Missing positions get an empty string
                    }
                    index++;
                }

                args = positionalArgs.ToArray();
            }
            else
            {
                // Validate and filter the args against method parameters
                var parameterNames = methodInfo.GetParameters().Select(p => p.Name).ToList();

                List<object> filteredArgs = new List<object>();

                // Parameters are filled in declaration order, so JSON properties may appear in any
                // order and unknown ones are dropped.
                foreach (var parameterName in parameterNames)
                {
                    bool found = false;
                    // Search for the corresponding JProperty for this parameter name
                    foreach (JProperty property in args)
                    {
                        if (property.Name == parameterName)
                        {
                            // Named values always arrive as strings, unlike positional ones, which
                            // are converted to the parameter type.
                            filteredArgs.Add(property.Value.ToString());  // Convert to string
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        filteredArgs.Add(string.Empty);  // If no property found for the parameter, add empty string
                    }
                }

                args = filteredArgs.ToArray();
            }

            // Collect the version information from the VERSION field
            version = (string)type.GetField("VERSION").GetValue(instance);

            // Invoke the method using the provided arguments
            return methodInfo.Invoke(instance, args);
        }
        
        private void CheckAgainstWhiteList(dynamic request)
        {
            string method = request.command.name;
            string targetUrl = request.context.url;

            // "Hello" skips both host and certificate checks.
            if ("Hello".Equals(method))
            {
                return;
            }

            // remove the queries or anything following the url
            if (targetUrl.IndexOf('/', 9) > 0)
            {
                targetUrl = targetUrl.Substring(0, targetUrl.IndexOf('/', 9));
            }

            try
            {
                // Get remote certificate hash
                WELTADOROdataProvider odataProvider = new WELTADOROdataProvider(targetUrl, logger);
                string remoteCertificateHash = odataProvider.getRemoteCertificateHash();
                string targetDomain = new Uri(targetUrl, UriKind.RelativeOrAbsolute).Host;

                // The filtered list is stored back in the field, so entries not starting with
                // https are gone for every later call too.
                whiteList = whiteList.Where(s => s.Split(',')[0].ToLower().StartsWith("https")).ToList();

                // Find matching host and certificate in whitelist
                String line = whiteList.Find(s => new Uri(s.Split(',')[0], UriKind.RelativeOrAbsolute).Host.Equals(targetDomain, StringComparison.OrdinalIgnoreCase));
                if (line != null)
                {
                    String thumbprint = line.Split(',')[1];
                    // Exact, case-sensitive comparison, so the file's thumbprint must use the same
                    // format as the provider's hash.
                    if (!thumbprint.Equals(remoteCertificateHash))
                    {
                        app.setProblem("Security Error: Certificate is missmatching.");
                        logger.log($"Security Error: Certificate mismatch for {targetDomain}");
                        throw new Exception("The server's SSL/TLS certificate has changed. Please reinstall the WELTADOR Aurena Agent to update the trusted certificate.");
                    }
                }
                else
                {
                    app.setProblem("Security Error: Requests from host are not trusted.");
                    logger.log($"Security Error: Host {targetDomain} not trusted");
                    throw new Exception("The WELTADOR Aurena Agent is not configured to trust this server. Please install the WELTADOR Aurena Agent for this host.");
                    
                }
            }
            catch (Exception e)
            {
                // Re-throw the exception if it's one of our certificate validation errors
                if (e.Message.Contains("SSL/TLS certificate has changed") || e.Message.Contains("not configured to trust this server"))
                {
                    throw;
                }
                
                // Log other exceptions
                logger.log("Error during certificate validation: " + e.Message);
                throw new Exception("Unable to verify server certificate. Please check your network connection and ensure the WELTADOR Aurena Agent is properly installed.");
            }
        }

        private static string GetCertificateHash(string url)
        {
            // This sets the protocol for the whole process, not just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // Closing the response to avoid lingering open connections
                response.Close();
                // The certificate is read from the ServicePoint after the response, since the TLS
                // handshake has completed by then.
                return request.ServicePoint.Certificate.GetCertHashString();
            }
        }
    }
}
