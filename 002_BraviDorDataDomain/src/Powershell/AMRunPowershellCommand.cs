/*
 * Runs arbitrary script text on a remote computer over WinRM with CredSSP, plugging into the base
 * class's Execute and StartWorker flow by overriding WorkerDoWork. Output objects and error
 * records are written to the console. Failures are caught and dropped unless ThrowOnError is set,
 * in which case they leave WorkerDoWork and fault the task returned by Execute. The runspace gets
 * an AMPSHost, either a fresh one or one passed in by the caller.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Remoting;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Threading;
using BraviDor.PowerShellHost;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Powershell
{
    public sealed class AMRunPowershellCommand : AMPowershellGenericCommand
    {
        /// <summary>
        /// Initialised inline so the four-argument constructor has a host; the host-taking
        /// constructor replaces it after chaining.
        /// </summary>
        private readonly AMPSHost _ampsHost = new AMPSHost();

        public bool ThrowOnError { get; set; }

        public AMRunPowershellCommand(Credentials credentials, string computerName, string psCommand, string commandNameToDisplay):base(credentials, computerName, psCommand, commandNameToDisplay)
        {
        }

        /// <summary>
        /// Chains with an empty display name, so CommandNameToDisplay falls back to psCommand.
        /// </summary>
        public AMRunPowershellCommand(Credentials credentials, string computerName, string psCommand, AMPSHost psHost):this(credentials, computerName, psCommand, string.Empty)
        {
            _ampsHost = psHost;
        }

        /// <summary>
        /// Executes a powershell command on the given computer.
        /// </summary>
        public static void RunCommand(Credentials credentials, string computerName, string psCommand, string commandNameToDisplay)
        {
            // The new command keeps ThrowOnError false and the task from Execute is not awaited,
            // so this returns once the work is queued and failures do not reach the caller.
            var command = new AMRunPowershellCommand(credentials, computerName, psCommand, commandNameToDisplay);
            command.Execute();
        }

        protected override void WorkerDoWork()
        {
            try
            {
                unsafe
                {
                    // Same pinning as in the base class: SecureString is built from a pinned copy
                    // of the password characters.
                    fixed (char* pPassword = Credentials.Password.ToCharArray())
                    {
                        var securePassword = new SecureString(pPassword, Credentials.Password.Length);
                        var psCredential = new PSCredential(Credentials.UserName, securePassword);

                        var connectionInfo = new WSManConnectionInfo(false, ComputerName, 5985,
                            "/wsman", @"http://schemas.microsoft.com/powershell/Microsoft.PowerShell",
                            psCredential)
                        {
                            AuthenticationMechanism = AuthenticationMechanism.Credssp,
                            ProxyAuthentication = AuthenticationMechanism.Negotiate
                        };

                        // Passing _ampsHost makes that host receive the host-interface calls of
                        // the remote session.
                        var runSpace = RunspaceFactory.CreateRunspace(_ampsHost, connectionInfo);

                        runSpace.Open();
                        runSpace.CreatePipeline();

                        using var psExecutor = PowerShell.Create();

                        //Sleep and wait for Presentation Server response.
                        Thread.Sleep(3000);

                        psExecutor.Runspace = runSpace;
                        psExecutor.AddScript(PSCommand);

                        try
                        {
                            // Invoke returns normally when the script only writes non-terminating
                            // errors; those show up only in Streams.Error, checked below.
                            var results = psExecutor.Invoke();

                            foreach (var result in results)
                            {
                                Console.WriteLine(result);
                            }
                            if (psExecutor.Streams.Error.Count > 0)
                            {
                                // The first error record is printed and its exception thrown, so
                                // later records are neither printed nor thrown; the catch below
                                // decides whether it escapes.
                                foreach (var err in psExecutor.Streams.Error)
                                {
                                    Console.WriteLine(err);
                                    throw err.Exception;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            var invokeError = "Invoke error: " + ex.Message + " / " + ex.StackTrace;
                            // With ThrowOnError false the failure stops here, and the finally
                            // still closes the runspace.
                            if (ThrowOnError)
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            // Runs whether Invoke succeeded or threw, so the remote session is
                            // closed before the outer handlers see a rethrown exception.
                            runSpace.Close();
                        }
                    }
                }
            }
            catch (PSRemotingTransportException)
            {
                var errorCreatingConnectionString = $"Error connecting to {ComputerName}";
                // Transport failures at Open, such as an unreachable host or refused
                // authentication, are swallowed the same way unless ThrowOnError is set.
                if (ThrowOnError)
                {
                    throw;
                }
            }
            catch (Exception)
            {
                // Anything else ends here, including errors rethrown from the inner block; a bare
                // throw keeps the original stack trace.
                if (ThrowOnError)
                {
                    throw;
                }
            }
        }
    }
}
