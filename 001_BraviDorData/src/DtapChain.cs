/*
 * Names a DTAP chain and keeps its environments in a BindingList whose change events are checked,
 * so the chain holds at most one Production and one Acceptance environment. Adding a second one,
 * or changing an item so that it becomes a second one, removes that item again and throws.
 */
namespace BraviDor.Data
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using BraviDor.Data.Types;
    using Newtonsoft.Json;

    public class DtapChain : IAMObject
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public BindingList<Environment> Environments { get; private set; }

        public string Description { get; set; }

        public DtapChain()
        {
            this.Id = Guid.NewGuid();
            this.Environments = new BindingList<Environment>();
            this.Environments.RaiseListChangedEvents = true;
            this.Environments.ListChanged += this.EnvironmentsOnListChanged;
            this.Description = string.Empty;
        }

        /// <summary>
        /// e.NewIndex points at the added or changed environment. Its type is counted over the
        /// whole list, so a count of 2 for Production or Acceptance means a duplicate.
        /// </summary>
        private void EnvironmentsOnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged)
            {
                Environment environment = this.Environments.ElementAt(e.NewIndex);
                EnvironmentType envType = environment.Type;

                int count = this.Environments.Count(en => en.Type == envType);

                if (envType == EnvironmentType.Production || envType == EnvironmentType.Acceptance)
                {
                    if (count > 1)
                    {
                        // The duplicate is removed before the throw, so the list is already back
                        // within the limit when the caller catches the exception.
                        this.Environments.RemoveAt(this.Environments.IndexOf(environment));
                        throw new InvalidOperationException(string.Format("Unable to add more than one {0} environment to the Dtap chain.", envType));
                    }
                }
            }
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.Name))
            {
                return this.Name;
            }

            // Fallback text used when the chain has no name.
            return "Unnamed DTAP chain";
        }
    }
}
