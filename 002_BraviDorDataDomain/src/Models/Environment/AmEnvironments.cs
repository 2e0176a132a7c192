using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;

namespace BraviDor.Data.Domain.Models.Environment
{
    /// <summary>
    /// <see cref="Environments"/> of this type are to be joined as chain using <see cref="IGuidContainer.Id"/> and
    /// <see cref="IGuidContainer.ParentId"/> properties appropriately.
    /// </summary>
    [Serializable]
    public class AmEnvironments : ConcreteObjectList<AmEnvironments, AmEnvironment>, ISimpleValidatable
    {
        /// <summary>
        /// Reported by GetBrokenRules as one rule when the list holds more than one Source or more
        /// than one Destination; the message covers both cases.
        /// </summary>
        private readonly string _corruptListErrorMessage =
            $"The environment list contains more than one environment of type {EnvironmentType.Source.ToString()} or {EnvironmentType.Destination.ToString()}.";
        /// <summary>
        /// The format argument is the environment's Type, for example "Unable to add more than one
        /// Source environment to the Dtap chain."
        /// </summary>
        private const string EnvironmentTypeErrorMessage = "Unable to add more than one {0} environment to the Dtap chain.";
        /// <summary>
        /// The format argument is the Id that is already in the list.
        /// </summary>
        private const string EnvironmentExistsErrorMessage = "Environment with {0} id already is in list";

        /// <summary>
        /// Contains information about the start and end of an environment chain
        /// </summary>
        public IIdObject EnvironmentInfo { get; }
        

        /// <summary>
        /// The ctor is private, to instantiate call <see cref="NewAmEnvironments"/>
        /// </summary>
        private AmEnvironments()
        {
            // For backwards compatibility
            EnvironmentInfo = new IdObject(Guid.Empty);

        }

        /// <summary>
        /// Returns a new instance of <see cref="AmEnvironments"/>
        /// </summary>
        /// <returns>Fully initialized environment</returns>
        public static AmEnvironments NewAmEnvironments()
        {
            // The only way to create an instance, so EnvironmentInfo is always set to an IdObject
            // holding Guid.Empty.
            return new AmEnvironments();
        }

        /// <summary>
        /// Adds an <see cref="AmEnvironment"/> to the Dtap chain
        /// </summary>
        /// <remarks>
        /// Each <see cref="EnvironmentType"/> has to meet the criteria below:
        /// <see cref="EnvironmentType.Source"/>        :  OK as long as there isn't a Source environment in the Dtap chain yet
        ///
        /// <see cref="EnvironmentType.Other"/>         :  OK as long as the Dtap chain does not have a Source and Destination yet
        ///
        /// <see cref="EnvironmentType.Destination"/>   : OK as long as there isn't a Destination environment in the Dtap chain yet
        ///
        /// </remarks>
        /// <param name="environment"><see cref="AmEnvironment"/> to add</param>
        /// <exception cref="System.InvalidOperationException">Whenever the method rules are broken</exception>
        public new void Add(AmEnvironment environment)
        {
            // A duplicate Id also fails here, but the message thrown names the type rather than
            // the Id, because CanAddEnvironment is called without throwOnError.
            if (!CanAddEnvironment(environment))
            {
                throw new InvalidOperationException(string.Format(EnvironmentTypeErrorMessage, environment.Type));
            }

            base.Add(environment);
        }

        /// <summary>
        /// Adds an <see cref="AmEnvironment"/> to the Dtap chain
        /// </summary>
        /// <remarks>
        /// On adding successfully it returns true, otherwise return false.
        ///
        /// Each <see cref="EnvironmentType"/> has to meet the criteria below:
        /// <see cref="EnvironmentType.Source"/>        :  OK as long as there isn't a Source environment in the Dtap chain yet
        ///
        /// <see cref="EnvironmentType.Other"/>         :  OK as long as the Dtap chain does not have a Source and Destination yet
        ///
        /// <see cref="EnvironmentType.Destination"/>   : OK as long as there isn't a Destination environment in the Dtap chain yet
        ///
        /// </remarks>
        /// <param name="environment"><see cref="AmEnvironment"/> to add</param>
        /// <returns>Whether the addition was successful</returns> 
        public bool TryAdd(AmEnvironment environment)
        {
            // Only InvalidOperationException becomes false; any other exception from Add still
            // propagates.
            var addSucceed = true;
            try
            {
                Add(environment);
            }
            catch (InvalidOperationException)
            {
               addSucceed = false;
            }

            return addSucceed;
        }

        /// <summary>
        /// Removes an environment from the list
        /// </summary>
        /// <param name="environmentId"></param>
        public void Remove(Guid environmentId)
        {
            // First throws InvalidOperationException when no environment has this Id, so removing
            // an unknown Id does not silently do nothing.
            var environment = this.First(e => e.Id == environmentId);
            Remove(environment);
        }
        public override AmEnvironments Clone()
        {
            return (AmEnvironments)GetClone();
        }

        public bool IsValid()
        {
            // Valid means at most one Source and at most one Destination; any number of other
            // types is allowed, and an empty list is valid.
            return CheckListIntegrity();
        }

        public ValidationRules GetBrokenRules()
        {
            return GetBrokenRules(false);
        }

        public ValidationRules GetBrokenRules(bool force)
        {
            // Empty when the list is valid, otherwise a single rule under the key "Environment
            // List".
            var brokenRules = new ValidationRules();
            if (!IsValid())
            {
                brokenRules.Add("Environment List", new DefaultValidationRule(_corruptListErrorMessage));
            }

            return brokenRules;
        }

        /// <summary>
        /// Whether the environment can be added without breaking the dtap chain constraints
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="throwOnError">Throws exception when you are unable to add</param>
        /// <returns>Whether the environment can be added without breaking the dtap chain constraints</returns>
        public bool CanAddEnvironment(AmEnvironment environment, bool throwOnError = false)
        {
            // Id uniqueness is checked before the type, so a duplicate is reported with the Id
            // message even when its type would also be rejected.
            var environmentExists = this.Any(env => env.Id == environment.Id);
            if (environmentExists)
            {
                if (throwOnError)
                {
                    throw new InvalidOperationException(string.Format(EnvironmentExistsErrorMessage, environment.Id));
                }

                return false;
            }

            var envType = environment.Type;
            var count = this.Count(e => e.Type == envType);
            // Only Source and Destination are limited to one; any other type passes once its Id is
            // new.
            if (envType == EnvironmentType.Destination ||
                envType == EnvironmentType.Source)
            {
                if (count > 0)
                {
                    if (throwOnError)
                    {
                        throw new InvalidOperationException(string.Format(EnvironmentTypeErrorMessage, environment.Type));
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Whether the environment can be updated without breaking the dtap chain constraints
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="throwOnError">Throws exception when you are unable to update</param>
        /// <returns>Whether the environment can be added without breaking the dtap chain constraints</returns>
        public bool CanUpdateEnvironment(AmEnvironment environment, bool throwOnError = false)
        {
            // The environment itself is not counted, so it may keep its own type.
            var envType = environment.Type;
            var count = this.Count(e => e.Type == envType && e.Id != environment.Id);
            if (envType == EnvironmentType.Destination ||
                envType == EnvironmentType.Source)
            {
                if (count > 0)
                {
                    if (throwOnError)
                    {
                        throw new InvalidOperationException(string.Format(EnvironmentTypeErrorMessage, environment.Type));
                    }

                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Example: Source, Other, Other, Destination is valid; a list with two Destinations is
        /// not.
        /// </summary>
        private bool CheckListIntegrity()
        {
            int amountOfDestinations = this.Count(e => e.Type == EnvironmentType.Destination);
            int amountOfSources = this.Count(e => e.Type == EnvironmentType.Source);
            return amountOfDestinations <= 1 && amountOfSources <= 1;
        }
    }
}
