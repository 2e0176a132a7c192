using System;
using System.Globalization;
using System.Management.Automation.Host;

namespace BraviDor.PowerShellHost
{
    /// <summary>
    /// The host the remote runspaces run under. It has no user interface, so a script's prompts
    /// and host output go nowhere.
    /// </summary>
    public class AMPSHost : PSHost
    {
        private readonly Guid _instanceId = Guid.NewGuid();

        public override string Name => "AMPSHost";

        public override Version Version => new Version(1, 0);

        public override Guid InstanceId => _instanceId;

        public override PSHostUserInterface UI => null;

        public override CultureInfo CurrentCulture => CultureInfo.CurrentCulture;

        public override CultureInfo CurrentUICulture => CultureInfo.CurrentUICulture;

        public override void SetShouldExit(int exitCode)
        {
        }

        public override void EnterNestedPrompt()
        {
            throw new NotSupportedException();
        }

        public override void ExitNestedPrompt()
        {
            throw new NotSupportedException();
        }

        public override void NotifyBeginApplication()
        {
        }

        public override void NotifyEndApplication()
        {
        }
    }
}
