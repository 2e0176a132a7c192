using System;
using System.Drawing;

namespace BraviDor.Data.BusinessObjects
{
    /// <summary>
    /// An icon of a business object.
    /// </summary>
    public interface IAmIcon
    {
        Image Image { get; }

        bool IsEmpty { get; }

        IAmIcon GetClone();
    }

    public interface IAmIconContainer
    {
        IAmIcon Icon { get; set; }
    }

    /// <summary>
    /// What a tree or a list needs to show a business object: its id, name and icon.
    /// </summary>
    public interface IBusinessPlaceholderItem : IIdObject, IAmIconContainer
    {
        string Name { get; }
    }

    /// <summary>
    /// Stands in for a business object that is not loaded, e.g. the parent of a tree node.
    /// </summary>
    [Serializable]
    public class Placeholder : IBusinessPlaceholderItem
    {
        public Guid Id { get; }

        public string Name { get; }

        public IAmIcon Icon { get; set; }

        public Placeholder(Guid id, string name, IAmIcon icon)
        {
            Id = id;
            Name = name;
            Icon = icon;
        }
    }

    /// <summary>
    /// Called after an object was filled by mapping, to restore what mapping cannot copy.
    /// </summary>
    public interface ICustomMapping
    {
        void DoCustomMapping();
    }

    public interface ICriteriaContainer
    {
        Criteria GetCriteria();
    }
}
