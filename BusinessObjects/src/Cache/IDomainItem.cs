namespace BraviDor.Data.BusinessObjects.Cache
{
    /// <summary>
    /// A business object as lists, trees and rules see it: the object, the criteria that fetch it
    /// and its parent placeholder.
    /// </summary>
    public interface IDomainItem
    {
        IBusinessPlaceholderItem BusinessItem { get; }

        Criteria Criteria { get; }

        IBusinessPlaceholderItem Parent { get; }
    }

    public class DomainItem : IDomainItem
    {
        public IBusinessPlaceholderItem BusinessItem { get; }

        public Criteria Criteria { get; }

        public IBusinessPlaceholderItem Parent { get; }

        private DomainItem(IBusinessPlaceholderItem businessItem, Criteria criteria, IBusinessPlaceholderItem parent)
        {
            BusinessItem = businessItem;
            Criteria = criteria;
            Parent = parent;
        }

        public static DomainItem From<T>(ConcreteObject<T> businessObject) where T : ConcreteObject<T>
        {
            return new DomainItem(businessObject, businessObject.GetCriteria(), businessObject.GetParentPlaceholderItem());
        }
    }
}
