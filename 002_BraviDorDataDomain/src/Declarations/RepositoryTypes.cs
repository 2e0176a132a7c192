// Types the repository contracts name whose members nothing in these libraries uses; they are
// declared plainly, as the persistor that fills them lies outside this code.
namespace BraviDor.Data.Auditing
{
    public enum ChangeType
    {
    }

    public class AuditingRecord
    {
    }
}

namespace BraviDor.Data.Dashboard
{
    public class DashboardComputer
    {
    }

    public class DashboardComputerParamaterData
    {
    }

    public class DashboardCollectionStatus
    {
    }
}

namespace BraviDor.Data.Maintenance
{
    public class MaintenanceStatus
    {
    }
}

namespace BraviDor.Data.Licensing
{
    public class LicenseInfo
    {
    }
}

namespace BraviDor.Data.ErrorHandling
{
    public class CorruptedXml
    {
    }
}

namespace BraviDor.Data.Configuration
{
    public class LogFileMaintenanceConfiguration
    {
    }

    public class DataHouseKeepingConfiguration
    {
    }
}

namespace BraviDor.Data.Threading
{
    public interface IProgressInfo
    {
    }

    public class AMProgress
    {
    }
}

namespace BraviDor.Data.Types.Import
{
    /// <summary>
    /// The manifest of an import archive.
    /// </summary>
    public class ImportInfo
    {
    }
}

namespace BraviDor.Data.Domain.Models
{
    public class AmComputer
    {
    }

    public class AmConfigurationCategory
    {
    }
}

namespace BraviDor.Data.Domain.Models.Environment
{
    public class AmServer
    {
    }
}
