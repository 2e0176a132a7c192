namespace BraviDor.Data.Types
{
    /// <summary>
    /// Marks an object that carries Metadata.
    /// </summary>
    public interface IMetadataContainer
    {
    }
}
