/*
 * Runs a script on a remote computer through a BackgroundWorker, connecting either with CredSSP
 * and explicit credentials or through the default WSMan connection. The constructor wires the
 * DoWork and RunWorkerCompleted handlers, and Execute starts the worker. Exceptions are caught
 * inside DoWork, so the outcome is reported only through WorkComplete. Cancellation is checked at
 * three points between steps, never during Invoke. When the run ends, the completion handler
 * unhooks both events and disposes the worker, so an instance can run only once.
 */
using System;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Remoting;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Threading;
using BraviDor.PowerShellHost;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Powershell
{
    internal class AMRunRemotePowershellCommand
    {
        private Credentials _credentials;

        private BackgroundWorker _worker;
        private string _commandNameToDisplay;

        public string CommandNameToDisplay
        {
            get
            {
                if (string.IsNullOrEmpty(_commandNameToDisplay))
                {
                    return Command;
                }

                return _commandNameToDisplay;
            }
            set { _commandNameToDisplay = value;}
        }

        public string Command { get; set; }
        public string ComputerName { get; set; }
        public bool UseCredSSP { get; set; }

        public bool OnlyClientOfProgressDialog { get; set; }

        /// <summary>
        /// Set true only after Invoke returns, no cancellation is seen and the runspace is closed;
        /// set false on any exception; left unchanged when the run is cancelled.
        /// </summary>
        public bool WorkComplete { get; set; }

        /// <summary>
        /// Prepares a powershell command to be executed on the given computer.
        /// </summary>
        public AMRunRemotePowershellCommand(Credentials credentials, string computerName, string command)
        {
            Command = command;
            _credentials = credentials;

            ComputerName = computerName;

            InstantiateProgressDialog();
            // Must run before Execute, which starts the worker directly.
            InstantiateBackgroundWorker();
        }

        private void InstantiateProgressDialog()
        {
        }

        private void InstantiateBackgroundWorker()
        {
            // WorkerSupportsCancellation lets CancelAsync set CancellationPending, which DoWork
            // polls between steps.
            _worker = new BackgroundWorker
                          {
                              WorkerSupportsCancellation = true,
                              WorkerReportsProgress = true
                          };

            _worker.DoWork += WorkerDoWork;
            _worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
        }

        public void Execute()
        {
            // Returns at once; RunWorkerAsync throws if the worker is busy, and once a run has
            // completed _worker is null, so a second call fails.
            _worker.RunWorkerAsync();
        }

        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WSManConnectionInfo connectionInfo;
                var uri = new Uri(string.Format("{0}://{1}:5985/wsman", Uri.UriSchemeHttp, ComputerName));
                if (UseCredSSP)
                {
                    unsafe
                    {
                        // Same pinned-copy construction of the SecureString as in the other
                        // command classes.
                        fixed (char* pPassword = _credentials.Password.ToCharArray())
                        {
                            var securePassword = new SecureString(pPassword, _credentials.Password.Length);
                            var psCredential = new PSCredential(_credentials.UserName, securePassword);

                            connectionInfo = new WSManConnectionInfo(false, ComputerName, 5985,
                                "/wsman", @"http://schemas.microsoft.com/powershell/Microsoft.PowerShell",
                                psCredential)
                            {
                                AuthenticationMechanism = AuthenticationMechanism.Credssp,
                                ProxyAuthentication = AuthenticationMechanism.Negotiate
                            };
                        }
                    }
                }
                else
                {
                    connectionInfo = new WSManConnectionInfo(uri);
                }

                // Checked before any network connection, so an early cancel sets e.Cancel and
                // skips all remote work.
                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Disposing the runspace closes it, on every way out of this method.
                using var runSpace = RunspaceFactory.CreateRunspace(new AMPSHost(), connectionInfo);

                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Open makes the remote connection; a transport failure here lands in the first
                // catch and sets WorkComplete to false.
                runSpace.Open();
                runSpace.CreatePipeline();

                using var psExecutor = PowerShell.Create();

                //Sleep and wait for Presentation Server response.
                Thread.Sleep(3000);

                psExecutor.Runspace = runSpace;
                psExecutor.AddScript(Command);

                // Output is discarded. A cancel requested while Invoke runs is noticed only after
                // it returns, when the script has already run.
                psExecutor.Invoke();

                if (_worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                var errors = psExecutor.Streams.Error.Count;

                runSpace.Close();

                // Error-stream records do not stop this, so WorkComplete means the script ran, not
                // that it succeeded.
                WorkComplete = true;
            }
            catch (PSRemotingTransportException)
            {
                WorkComplete = false;
            }
            catch (Exception)
            {
                WorkComplete = false;
            }
        }

        /// <summary>
        /// Runs after DoWork returns, including after a cancel or a caught exception; afterwards
        /// _worker is null.
        /// </summary>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _worker.DoWork -= WorkerDoWork;
            _worker.RunWorkerCompleted -= WorkerRunWorkerCompleted;
            _worker.Dispose();
            _worker = null;
        }
    }
}
