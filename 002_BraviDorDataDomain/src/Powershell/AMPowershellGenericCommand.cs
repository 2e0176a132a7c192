/*
 * Base for commands that do PowerShell work against a remote computer over WinRM. The constructor
 * stores the target, credentials and script text. Execute awaits StartWorker, which creates a new
 * cancellation source and runs the overridable WorkerDoWork on the thread pool.
 * PingTestAndRemoteCommand checks reachability with an ICMP ping followed by a CredSSP runspace
 * that runs Get-Host. Subclasses put their remote work in WorkerDoWork and may read Credentials,
 * Token and ComputerName from there.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Powershell
{
    public abstract class AMPowershellGenericCommand 
    {
        /// <summary>
        /// TestRemotePSCommand reads UserName and Password from here; a null Credentials or
        /// Password raises an exception there, which PingTestAndRemoteCommand turns into false.
        /// </summary>
        protected Credentials Credentials;
        /// <summary>
        /// Replaced on every StartWorker call, so Token always refers to the source made for the
        /// latest run.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        protected CancellationToken Token;
        protected string _commandNameToDisplay;

        public string CommandNameToDisplay
        {
            get
            {
                // Falls back to the script text when no display name was given; a null or empty
                // commandNameToDisplay makes this return PSCommand.
                if (string.IsNullOrEmpty(_commandNameToDisplay))
                {
                    return PSCommand;
                }

                return _commandNameToDisplay;
            }

            set
            {
                _commandNameToDisplay = value;
            }
        }

        public string PSCommand { get; set; }

        public string ComputerName { get; set; }

        protected AMPowershellGenericCommand(Credentials credentials, string computerName, string command, string commandNameToDisplay)
        {
            PSCommand = command;
            ComputerName = computerName;
            CommandNameToDisplay = commandNameToDisplay;
            Credentials = credentials;
        }

        /// <summary>
        /// Completes when WorkerDoWork returns; an exception thrown there surfaces to whoever
        /// awaits this task.
        /// </summary>
        public async Task Execute()
        {
            await StartWorker();
        }

        protected async Task StartWorker()
        {
            _tokenSource = new CancellationTokenSource();
            // Token is set before Task.Run, so the same token guards the start of the run and is
            // visible to WorkerDoWork through the field.
            Token = _tokenSource.Token;
            await Task.Run(() => WorkerDoWork(), Token);
        }

        /// <summary>
        /// Empty here, so a subclass that does not override it makes Execute complete at once with
        /// no remote work.
        /// </summary>
        protected virtual void WorkerDoWork()
        {
        }

        /// <summary>
        /// Returns true only when the host answers a ping within 5000 ms and then returns Get-Host
        /// output over CredSSP; ping errors, remoting transport errors and any other exception all
        /// give false rather than propagating.
        /// </summary>
        protected bool PingTestAndRemoteCommand()
        {
            try
            {
                bool pingTest;

                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    try
                    {
                        pingTest = ping.Send(ComputerName, 5000).Status ==
                               System.Net.NetworkInformation.IPStatus.Success;
                    }
                    catch (System.Net.NetworkInformation.PingException)
                    {
                        var errorCreatingConnectionString = $"Error pinging {ComputerName}.";
                        return false;
                    }
                }

                // A ping that completes with any status other than Success, such as a timeout,
                // falls through to the final return false without trying WinRM.
                if (pingTest)
                {
                    if (TestRemotePSCommand(true))
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (System.Management.Automation.Remoting.PSRemotingTransportException)
            {
                var errorCreatingConnectionString = $"Error connecting to {ComputerName}";
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }


        private bool TestRemotePSCommand(bool useCredSsp)
        {
            System.Management.Automation.Runspaces.WSManConnectionInfo connectionInfo;
            var uri = new Uri($"{Uri.UriSchemeHttp}://{ComputerName}:5985/wsman");
            if (useCredSsp)
            {
                unsafe
                {
                    // fixed pins a copy of the password characters so SecureString can read them
                    // through a pointer; the length taken from the string matches the copied
                    // array.
                    fixed (char* pPassword = Credentials.Password.ToCharArray())
                    {
                        var securePassword = new System.Security.SecureString(pPassword, Credentials.Password.Length);
                        var psCredential = new System.Management.Automation.PSCredential(Credentials.UserName, securePassword);

                        // CredSSP with explicit credentials over HTTP port 5985 at the default
                        // Microsoft.PowerShell endpoint, with Negotiate for proxy authentication.
                        connectionInfo =
                            new System.Management.Automation.Runspaces.WSManConnectionInfo(false, ComputerName,
                                5985,
                                "/wsman", "http://schemas.microsoft.com/powershell/Microsoft.PowerShell",
                                psCredential)
                            {
                                AuthenticationMechanism = System.Management.Automation.Runspaces
                                    .AuthenticationMechanism.Credssp,
                                ProxyAuthentication =
                                    System.Management.Automation.Runspaces.AuthenticationMechanism.Negotiate
                            };
                    }
                }
            }
            else
            {
                connectionInfo = new System.Management.Automation.Runspaces.WSManConnectionInfo(uri);
            }

            // Disposing the runspace closes it, also when Open or Invoke throws.
            using var runSpace =
                System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(connectionInfo);

            // Open is where an unreachable or refusing host raises PSRemotingTransportException,
            // which the caller catches.
            runSpace.Open();
            runSpace.CreatePipeline();

            using var psExecutor = System.Management.Automation.PowerShell.Create();

            //Sleep and wait for Server response.
            System.Threading.Thread.Sleep(3000);

            // Binding the opened runspace makes Invoke run Get-Host on the remote machine rather
            // than locally.
            psExecutor.Runspace = runSpace;
            psExecutor.AddScript("Get-Host");

            var result = psExecutor.Invoke();
            runSpace.Close();

            // Success means at least one output object with non-empty text; an empty result set
            // counts as failure.
            return result.Any(s => !string.IsNullOrEmpty(s.ToString()));
        }
    }
}
