/*
 * Records which object this one was cloned from and which environment it came from. Only their ids
 * are kept, each copied into a new IdObject.
 */
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cloning;
using System;

namespace BraviDor.Data.Domain.Cloning
{
    [Serializable]
    public class CloneDetails : ICloneDetails
    {
        #region Properties

        public bool IsClone
        {
            // The null check is needed because OriginalObject has a public setter. For example,
            // after new CloneDetails(obj) where obj has a non-empty id, IsClone is true.
            get { return OriginalObject != null && OriginalObject.Id != Guid.Empty; }
        }

        public bool IsForeignClone
        {
            get
            {
                // No null check is needed here, since OriginEnvironment is only ever assigned a
                // new IdObject.
                return this.IsClone && this.OriginEnvironment.Id != Guid.Empty;
            }
        }

        public IIdObject OriginalObject { get; set; }

        public IIdObject OriginEnvironment { get; private set; }

        #endregion

        #region Methods

        public CloneDetails()
        {
            OriginalObject = new IdObject(Guid.Empty);
            // Both ids start empty, so a default instance is neither a clone nor a foreign clone.
            OriginEnvironment = new IdObject(Guid.Empty);
        }

        public CloneDetails(IIdObject originalObject)
            : this()
        {
            OriginalObject = new IdObject(originalObject.Id);
        }

        public void SetCloneDetails(IIdObject originalObject)
        {
            OriginalObject = new IdObject(originalObject.Id);
        }

        public void SetOriginEnvironment(IIdObject originEnvironment)
        {
            this.OriginEnvironment = new IdObject(originEnvironment.Id);
        }

        #endregion
    }
}
