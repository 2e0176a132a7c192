using System.Management.Automation.Remoting;
using System.Threading.Tasks;
using BraviDor.Data.Domain.Powershell;
using BraviDor.Data.Types;
using BraviDor.PowerShellHost;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>
    /// Job 21: a PowerShell script run on a remote computer. No remote Windows host is at hand, so
    /// the command targets this machine, where the remoting connection cannot be made.
    /// </summary>
    public class PowershellTests : DomainTest
    {
        private static AMRunPowershellCommand NewCommand(bool throwOnError)
        {
            var credentials = new Credentials { UserName = "deploy", Password = "secret" };
            return new AMRunPowershellCommand(credentials, "localhost", "Get-Date", new AMPSHost()) { ThrowOnError = throwOnError };
        }

        [Fact]
        public async Task Execute_WithThrowOnError_RethrowsTheRemotingFailure()
        {
            await Assert.ThrowsAsync<PSRemotingTransportException>(() => NewCommand(true).Execute());
        }

        [Fact]
        public async Task Execute_WithoutThrowOnError_EndsQuietly()
        {
            Assert.Null(await Record.ExceptionAsync(() => NewCommand(false).Execute()));
        }
    }
}
