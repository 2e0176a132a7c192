/*
 * Models one environment of a dtap chain as a serializable, cloneable child business object. It
 * holds an order number, a service account, a version, a prefix, a type and a reporting flag, and
 * it is stored through the environments repository. New environments start from fixed defaults. A
 * second factory copies a template's data onto a fresh instance under a new id. Clone makes a copy
 * that is marked new, gets a new id and an empty prefix. Template environments are recognised only
 * by the shape of their id string. The data portal overrides resolve the repository from the
 * application context and forward each operation to it.
 */
using System;
using System.Collections.Generic;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Mapper;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Cloning;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation.Rules;
using BraviDor.Data.Types;
using Newtonsoft.Json;

namespace BraviDor.Data.Domain.Models.Environment
{
    [Serializable]
    public class AmEnvironment : ConcreteObject<AmEnvironment>, IClonableObject, IConcreteChild, IAMObject
    {
        /// <summary>
        /// The property is an explicit interface implementation, so it is not public on the class.
        /// JsonProperty makes Json.NET include it anyway, which keeps the clone details during JSON
        /// serialization.
        /// </summary>
        [JsonProperty]
        ICloneDetails IClonableObject.CloneDetails { get; set; }


        public int OrderNumber { get; set; }

        public Credentials ServiceAccount { get; set; }

        public string Description { get; set; }

        public Version? Version { get; set; }

        public bool IsReportingEnabled { get; set; }

        /// <summary>
        /// The regex allows only ASCII letters, digits, hyphen and underscore, and its '+' needs at
        /// least one character. For example, "dev_01" matches and "dev 01" does not. Uniqueness of
        /// the prefix is checked separately in GetCustomRules.
        /// </summary>
        [AmStringRequired]
        [AmRegex(@"^[a-zA-Z0-9-_]+$")]
        public string Prefix { get; set; }

        public EnvironmentType Type { get; set; }

        /// <summary>
        /// Parent has a private setter, so outside the class this method is the only way to attach
        /// the owning parent.
        /// </summary>
        public void SetParent(IParent parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Id, Name and Prefix each get their own uniqueness rule.
        /// </summary>
        protected override List<IValidator> GetCustomRules()
        {
            return new()
            {
                new Validator("Id", new UniqueIdRule<AmEnvironment>()),
                new Validator("Name", new UniqueNameValidationRule<AmEnvironment>()),
                new Validator("Prefix", new UniqueEnvironmentPrefixRule())
            };
        }

        public IParent Parent { get; private set; }

        /// <summary>
        /// Type is assigned before GetIcon runs. GetIcon switches on Type, so moving the icon line
        /// above the Type line would pick the icon from a different type.
        /// </summary>
        private AmEnvironment()
        {
            Name = "Fabrikam AM environment";
            OrderNumber = 0;
            ServiceAccount = new();
            Description = Prefix = string.Empty;
            Version = new();
            ((IClonableObject)this).CloneDetails = new CloneDetails();
            Type = EnvironmentType.DevelopmentIntegration;
            Icon = GetIcon();
            IsReportingEnabled = false;
        }
        /// <summary>
        /// Each of the four known types maps to an embedded resource image. An unlisted type throws
        /// inside the try. Every failure, including one while loading the image, is caught and
        /// gives null, so Icon can end up null.
        /// </summary>
        private BusinessObjects.IAmIcon GetIcon()
        {
             BusinessObjects.IAmIcon? icon;
            try
            {
                icon = Type switch
                {
                    EnvironmentType.DevelopmentIntegration => AmIcon.FromImage(BraviDor.Data.Domain.Properties.Resources.Environment_Type_Development),
                    EnvironmentType.Testing                => AmIcon.FromImage(BraviDor.Data.Domain.Properties.Resources.Environment_Type_Testing),
                    EnvironmentType.Acceptance             => AmIcon.FromImage(BraviDor.Data.Domain.Properties.Resources.Environment_Type_Acceptance),
                    EnvironmentType.Production             => AmIcon.FromImage(BraviDor.Data.Domain.Properties.Resources.Environment_Type_Production),
                    _                                      => throw new ArgumentOutOfRangeException()
                };
            }
            catch
            {
                icon = null;
            }

            return icon;
        }

        /// <summary>
        ///     Create new environment object.
        /// </summary>
        public static AmEnvironment NewAmEnvironment()
        {
            return new();
        }

        /// <summary>
        ///     Create a new environment clone object and copy all the data.
        /// </summary>
        public static AmEnvironment NewAmEnvironment(IIdObject templateEnvironment)
        {
            // Starting from the private constructor means any property the mapper does not copy
            // keeps the default value.
            var environment = new AmEnvironment();
            ObjectMapper.From(templateEnvironment).To(environment);
            // The mapper also copies the template's Id, so a fresh Guid replaces it to keep the
            // new environment distinct from its template.
            environment.Id = Guid.NewGuid();

            ((IClonableObject)environment).CloneDetails = new CloneDetails(templateEnvironment);

            return environment;
        }

        /// <summary>
        ///     Returns true when the given guid is the template id.
        /// </summary>
        /// <param name="guidString">The guid to check.</param>
        public static bool IsTemplateEnvironmentGuid(string guidString)
        {
            // A string counts as a template id when it is non-empty, is not the all-zero guid, and
            // starts with the fixed prefix, so only the last twelve characters can vary. For
            // example, "00000000-0000-0000-0000-000000000001" gives true. The comparison is
            // ordinal and case-sensitive. Guid.ToString returns lowercase "D" format, which
            // matches this prefix.
            return !String.IsNullOrEmpty(guidString)
                   && Guid.Empty.ToString() != guidString
                   && guidString.StartsWith("00000000-0000-0000-0000-");
        }

        /// <summary>
        ///     Returns true when the environment is the template environment.
        /// </summary>
        public bool IsTemplateEnvironment()
        {
            // The id is checked as a string through the same rule as above.
            return IsTemplateEnvironmentGuid(Id.ToString());
        }

        public override AmEnvironment Clone()
        {
            // The base copy first gets clone details that point back to this instance. The fields
            // below are then set explicitly on top of it.
            var copiedInstance = base.Clone();
            ((IClonableObject)copiedInstance).CloneDetails.SetCloneDetails(this);
            copiedInstance.IsNew = true;
            // A name gets a suffix, for example "Test" becomes "Test - copy".
            copiedInstance.Name = Name + " - copy";

            copiedInstance.Id = Guid.NewGuid();
            copiedInstance.Description = Description;
            copiedInstance.OrderNumber = OrderNumber;
            copiedInstance.Version = Version;
            // The prefix is not copied, so the copy starts without one and has to be given its
            // own.
            copiedInstance.Prefix = string.Empty;
            copiedInstance.Type = Type;
            copiedInstance.Icon = Icon.GetClone();
            copiedInstance.IsReportingEnabled = IsReportingEnabled;

            return copiedInstance;
        }

        /// <summary>
        ///     Returns environment for given environment id.
        /// </summary>
        /// <param name="id">Environment id.</param>
        /// <returns>AmEnvironment</returns>
        public static AmEnvironment GetAmEnvironment(Guid id)
        {
            // The id string is passed twice, once as the object id and once as the environment
            // part of the criteria.
            return DataPortal.Fetch<AmEnvironment>(new Criteria(typeof(AmEnvironment), id.ToString(), id.ToString()));
        }

        protected override void DeleteInObject(Criteria criteria)
        {
            // A criteria that is not an IIdObject throws, and no repository call is made.
            if (!(criteria is IIdObject idObject)) throw new InvalidArgumentException();

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository()
                .DeleteEnvironment(idObject.Id);
        }

        protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
        {
            var environment = obj as AmEnvironment;
            if (environment is null) throw new InvalidArgumentException();

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository().EditEnvironment(environment);

            return new();
        }

        protected override DataPortalResult FetchInObject(Criteria criteria)
        {
            if (!(criteria is IIdObject idObject)) throw new InvalidArgumentException();

            // A null result from the repository is passed on as the Result without any check.
            var environment = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository()
                .GetEnvironment(idObject.Id);

            return new() { Result = environment };
        }

        protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
        {
            var environment = obj as AmEnvironment;
            if (environment is null) throw new InvalidArgumentException();

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository().AddEnvironment(environment);

            return new();
        }
    }
}
