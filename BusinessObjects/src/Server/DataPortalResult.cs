namespace BraviDor.Data.BusinessObjects.Server.ServiceContracts
{
    /// <summary>
    /// What a data portal operation hands back; Result holds the fetched object.
    /// </summary>
    public class DataPortalResult
    {
        public object Result { get; set; }
    }
}
