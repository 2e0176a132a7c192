/*
 * A DependablesList of AmVariable items, built with a parent or through the protected
 * parameterless constructor.
 */
using System;
using BraviDor.Data.BusinessObjects;

namespace BraviDor.Data.Domain.Models
{
    [Serializable]
    public class AmVariables : DependablesList<AmVariables, AmVariable>
    {
        protected AmVariables()
        {
        }

        public AmVariables(IParent parent) : base(parent)
        {
        }
    }
}
