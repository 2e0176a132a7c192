namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// An object that owns children and is told when one of them is removed or edited.
    /// </summary>
    public interface IParent : IIdObject
    {
        void RemoveChild(IChild child);

        void ApplyEditChild(IChild child);
    }

    /// <summary>
    /// An object owned by a parent.
    /// </summary>
    public interface IChild
    {
        IParent Parent { get; }

        void SetParent(IParent parent);
    }

    /// <summary>
    /// A concrete (stand-alone) business object that can still hang under a parent.
    /// </summary>
    public interface IConcreteChild : IChild
    {
    }
}
