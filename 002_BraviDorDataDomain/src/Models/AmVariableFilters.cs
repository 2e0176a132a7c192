/*
 * A DependablesList of AmVariableFilter items; AmVariable creates one with itself as parent and
 * removes filters from it by Id.
 */
using BraviDor.Data.BusinessObjects;
using Newtonsoft.Json;
using System;


namespace BraviDor.Data.Domain.Models
{
    [Serializable]
    public class AmVariableFilters : DependablesList<AmVariableFilters, AmVariableFilter>
    {
        /// <summary>
        /// For Json.Net and Serialization
        /// </summary>
        [JsonConstructor]
        private AmVariableFilters()
        {
        }

        public AmVariableFilters(IParent parent) : base(parent)
        {
        }
    }
}
