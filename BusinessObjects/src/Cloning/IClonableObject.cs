namespace BraviDor.Data.BusinessObjects.Cloning
{
    /// <summary>
    /// A business object that remembers what it was cloned from.
    /// </summary>
    public interface IClonableObject
    {
        ICloneDetails CloneDetails { get; set; }
    }

    public interface ICloneDetails
    {
        bool IsClone { get; }

        bool IsForeignClone { get; }

        IIdObject OriginalObject { get; set; }

        IIdObject OriginEnvironment { get; }

        void SetCloneDetails(IIdObject originalObject);

        void SetOriginEnvironment(IIdObject originEnvironment);
    }
}
