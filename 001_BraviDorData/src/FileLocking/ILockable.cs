namespace BraviDor.Data.FileLocking
{
    /// <summary>
    /// Marks an object that can be locked for editing.
    /// </summary>
    public interface ILockable
    {
    }
}
