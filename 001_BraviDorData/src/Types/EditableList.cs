using System;
using System.Collections.Generic;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// A list that can be cloned; cloneable items are cloned, others are shared.
    /// </summary>
    [Serializable]
    public class EditableList<T> : List<T>, ICloneable
    {
        public object Clone()
        {
            var clone = new EditableList<T>();
            foreach (T item in this)
            {
                clone.Add(item is ICloneable cloneable ? (T)cloneable.Clone() : item);
            }

            return clone;
        }
    }
}
