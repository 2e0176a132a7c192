using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Cloning;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Locking;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Cloning;
using BraviDor.Data.Domain.Exceptions;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Locking;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Models.Variables;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Mapping;
using BraviDor.Data.Types;
using Newtonsoft.Json;
using AmIconFactory = BraviDor.Data.Domain.Icons.AmIconFactory;

namespace BraviDor.Data.Domain.Models
{
    /// <summary>
    /// Package aggregate: nested action sets, variables, overrides, media revision, version and
    /// lock, loaded and saved per environment through the data portal.
    /// </summary>
    [Serializable]
    public class AmPackage : ConcreteObject<AmPackage>, IMetadataContainer, IClonableObject, ILockable, IAmCompleteVariablesContainer, IAmOverridesContainer, ICustomMapping, IMediaContainer
    {
        private new const string TypeName = "AmPackage";
        private IAmIcon _icon;
        /// <summary>
        /// Characters rejected in a package name by the validation rule and replaced by
        /// GetAmCompatiblePackageNameFrom; both must use this same set.
        /// </summary>
        private const string InvalidSymbolsInName = "/\\[]:;|=+*?<>@\"";
        private const char InvalidSymbolReplacement = '_';

        /// <summary>
        /// Not serialized; the constructor assigns it, and OnDeserialized assigns it again.
        /// </summary>
        [field: NonSerialized] private AmPackageVariableHandler _variableHandler;

        /// <summary>
        /// A missing or empty icon is replaced lazily by the default package icon, so the getter
        /// never returns null or empty.
        /// </summary>
        public override IAmIcon Icon
        {
            get
            {
                if (_icon == null || _icon.IsEmpty)
                {
                    _icon = AmIconFactory.GetDefaultAmIcon(typeof(AmPackage));
                }

                return _icon;
            }
            set { _icon = value; }
        }

        /// <inheritdoc />
        public ILock? Lock { get; private set; }

        /// <summary>
        /// Marked JsonProperty so the explicitly implemented clone details still round-trip through
        /// Newtonsoft.Json.
        /// </summary>
        [JsonProperty] ICloneDetails IClonableObject.CloneDetails { get; set; } = default!;

        public AmPackageCategory? PackageCategory { get; set; }

        [AmNotNull]
        [DoNotMap]
        public AmActionSets ActionSets { get; internal set; }

        /// <summary>
        /// Flattened view of every action set at every nesting depth, built on each read; changes
        /// to the returned list do not affect the package.
        /// </summary>
        [MappedTo(nameof(ActionSets))]
        //we could use this to get all actionsets in the package
        public List<AmActionSet> AllActionSets => GetAllActionSets();

        public sealed override IIdObject? EnvironmentInfo
        {
            get => base.EnvironmentInfo;
            set => base.EnvironmentInfo = value;
        }

        [AmNotNull]
        public AMVersion Version { get; set; }

        public string Description { get; set; }

        public string? Comments { get; set; }

        [AmNotNull]
        public EditableList<string> Groups { get; set; }

        [AmNotNull]
        public EditableList<Target> Targets { get; set; }

        public AmMediaRevision? MediaRevision { get; set; }

        [AmNotNull]
        public AmOverriddenVariables OverriddenVariables { get; internal set; }

        [AmNotNull]
        public AmOverriddenVariables ObsoleteOverriddenVariables { get; internal set; }

        public AmGlobalVariables GlobalVariables { get; internal set; }

        [AmNotNull]
        [MappedTo("PrivateVariables")]
        public AmVariables PrivateVariables { get; internal set; }

        [MappedTo("Metadata")]
        [AmNotNull]
        public BraviDor.Data.Types.Metadata Metadata { get; internal set; }

        public string? Path { get; internal set; }

        public AmPackageVariableHandler VariableHandler
        {
            get
            {
                return _variableHandler;
            }
            private set
            {
                _variableHandler = value;
            }
        }

        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            VariableHandler = new AmPackageVariableHandler(this);
        }

        /// <inheritdoc />
        protected override List<IValidator> GetCustomRules()
        {
            // Name has two checks: the fixed invalid-symbol rule and whatever rule the validation
            // container supplies for packages.
            return new List<IValidator>
            {
                new Validator(nameof(Name),
                    new InvalidSymbolsRule(InvalidSymbolsInName)),
                new Validator(nameof(Name),
                    ApplicationContext.Current.GetContext<IComplexValidationContainer>()
                        .GetValidationRuleFor<AmPackage>(RuleTypes.UniqueName))
            };
        }

        /// <summary>
        /// Parameterless constructor yields an empty environment id and creates a package category.
        /// </summary>
        private AmPackage() : this(Guid.Empty, false)
        {
        }

        private AmPackage(Guid environmentId) : this(environmentId, false)
        {
        }

        /// <summary>
        /// This is just for testing purposes to make some tests a bit easier, because this way you do not have to make package category for every test.
        /// </summary>
        private AmPackage(Guid environmentId, bool withoutPackageCategory)
        {
            // Every child collection is created with this package as owner, so none of the
            // AmNotNull members is null after construction.
            EnvironmentInfo = new IdObject(environmentId);
            Id = Guid.NewGuid();
            // When withoutPackageCategory is true the package has no category, and
            // GetParentPlaceholderItem then returns null.
            PackageCategory = withoutPackageCategory ? null : AmPackageCategory.NewPackageCategory(environmentId);
            ActionSets = new AmActionSets(this);
            OverriddenVariables = new AmOverriddenVariables(this);
            ObsoleteOverriddenVariables = new AmOverriddenVariables(this);
            PrivateVariables = new(this);
            GlobalVariables = AmGlobalVariables.NewAmGlobalVariables(this);
            Groups = new EditableList<string>();
            Targets = new EditableList<Target>();
            Metadata = BraviDor.Data.Types.Metadata.CreteNewMetadata();
            Lock = AmLock.GetAmLock(this);
            ((IClonableObject)this).CloneDetails = new CloneDetails();
            VariableHandler = new AmPackageVariableHandler(this);
            Version = new AMVersion();
        }

        /// <summary>
        /// Retrieves the specified actionset in this package
        /// </summary>
        /// <param name="actionSetId">The id of the desired actionset</param>
        /// <returns>The actionset object</returns>
        public AmActionSet? GetActionSet(Guid actionSetId)
        {
            // Returns null when the id is absent; only top-level action sets are searched, nested
            // ones are not.
            if (ActionSets == null)
            {
                return null;
            }

            return ActionSets.FirstOrDefault(a => a.Id == actionSetId)!;
        }

        /// <summary>
        /// Retrieves the actionitem in the given actionset.
        /// </summary>
        /// <param name="actionSetId">The id of the actionset in which the actionitem is part of.</param>
        /// <param name="actionItemId">The id of the actionitem</param>
        /// <returns>The actionitem object or  null</returns>
        public AmActionItem? GetActionItem(Guid actionSetId, Guid actionItemId)
        {
            // Null when either the action set or the item is not found.
            var actionSet = GetActionSet(actionSetId);

            if (actionSet?.ActionItems != null)
            {
                return actionSet.ActionItems.FirstOrDefault(a => a.Id == actionItemId)!;
            }

            return null;
        }

        /// <summary>
        /// Replaces each invalid symbol with an underscore, e.g. "a:b?c" becomes "a_b_c". Other
        /// characters are kept as they are.
        /// </summary>
        public static string GetAmCompatiblePackageNameFrom(string initialName)
        {
            string compatibleName = initialName;
            InvalidSymbolsInName.ToCharArray().ToList()
                .ForEach(c => compatibleName = compatibleName.Replace(c, InvalidSymbolReplacement));
            return compatibleName;
        }

        /// <summary>
        /// Creates a new package
        /// </summary>
        /// <returns>A new package</returns>
        public static AmPackage NewPackage(Guid environmentId, bool withoutPackageCategory = false)
        {
            return new AmPackage(environmentId, withoutPackageCategory);
        }

        /// <summary>
        /// Loads a package
        /// </summary>
        /// <param name="id">Package id</param>
        /// <param name="environmentId">The id of the environment in which the package is contained</param>
        /// <returns>Requested package</returns>
        public static AmPackage GetPackage(Guid id, Guid environmentId)
        {
            // Throws ObjectNotFoundDataPortalException through FetchInObject when the repository
            // has no such package.
            return DataPortal.Fetch<AmPackage>(new Criteria(typeof(AmPackage), id.ToString(), environmentId.ToString()));
        }

        /// <summary>
        /// Try to retrieve a package with the given parameters.
        /// </summary>
        /// <param name="id">The id of the package</param>
        /// <param name="environmentId">The id of the environment in which the package should be</param>
        /// <param name="package">The out parameter of the package</param>
        /// <returns>True if the package was retrieved successfully, false if not. The out package package.</returns>
        public static bool TryGetPackage(Guid id, Guid environmentId, out AmPackage? package)
        {
            package = null;
            // Any exception, not only a missing package, makes this return false with package left
            // null.
            try
            {
                package = GetPackage(id, environmentId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each top-level set is expanded through AmActionSet.GetAllActionSets, so nested sets
        /// appear in the result as well.
        /// </summary>
        private List<AmActionSet> GetAllActionSets()
        {
            var allActionSets = new List<AmActionSet>();
            foreach (var actionSet in ActionSets)
            {
                allActionSets.AddRange(AmActionSet.GetAllActionSets(actionSet));
            }

            return allActionSets;
        }

        /// <inheritdoc />
        protected override IBusinessPlaceholderItem? GetParentPlaceholderItem()
        {
            if (PackageCategory != null)
            {
                return new Placeholder(PackageCategory.Id, PackageCategory.Name, PackageCategory.Icon);
            }

            return null;
        }

        /// <inheritdoc />
        protected override void DoUpdate()
        {
            // Metadata is refreshed and the version number rises by one on every save, e.g. 4
            // becomes 5, before the base update persists.
            Types.Metadata.UpdateMetadata(Metadata);
            Version.VersionNumber++;
            base.DoUpdate();
        }

        /// <inheritdoc />
        protected override void DeleteInObject(Criteria criteria)
        {
            // The id arrives as a string inside the criteria and is parsed back to a Guid for the
            // repository.
            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId()).Repository
                .DeletePackage(GuidUtilities.ParseGuid(criteria.Id));
        }

        /// <inheritdoc />
        protected override DataPortalResult FetchInObject(Criteria criteria)
        {
            DataPortalResult result = new DataPortalResult();
            var package = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                .GetById(criteria.GetEnvironmentId()).Repository
                .GetPackage(new Guid(criteria.Id));

            if (package == null)
            {
                // A missing package is reported by exception rather than a null result.
                throw new ObjectNotFoundDataPortalException($"Package with this id {criteria.Id} does not exist.");
            }

            result.Result = package;
            return result;
        }

        /// <inheritdoc />
        protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
        {
            AmPackage? package = obj as AmPackage;

            if (package == null)
            {
                throw new InvalidArgumentException(
                    $"Received invalid {TypeName} object in UpdateInObject() in {TypeName}");
            }

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository
                .UpdatePackage(package);
            return new DataPortalResult();
        }

        /// <inheritdoc />
        protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
        {
            AmPackage? package = obj as AmPackage;

            if (package == null)
            {
                throw new InvalidArgumentException(
                    $"Received invalid {TypeName} object in CreateInObject() in {TypeName}");
            }

            ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository
                .AddPackage(package);
            return new DataPortalResult();
        }

        /// <inheritdoc />
        public override AmPackage Clone()
        {
            // The copy gets a fresh id from NewPackage and is marked new, so saving it creates a
            // package instead of overwriting this one.
            AmPackage package = NewPackage(this.EnvironmentInfo!.Id, false);
            ((IClonableObject)package).CloneDetails.SetCloneDetails(this);

            package.IsNew = true;
            package.Name = Name + " - copy";

            package.ActionSets = this.ActionSets.Clone(package);
            package.Comments = this.Comments;
            package.Description = this.Description;
            package.GlobalVariables = (AmGlobalVariables)this.GlobalVariables.Clone(package);
            package.Groups = (EditableList<string>)this.Groups.Clone();
            package.MediaRevision = this.MediaRevision != null ? this.MediaRevision.Clone() : null;
            package.Metadata = new Types.Metadata()
                { Properties = new Dictionary<string, string>(this.Metadata.Properties) };
            package.ObsoleteOverriddenVariables = this.ObsoleteOverriddenVariables.Clone(package);
            package.OverriddenVariables = this.OverriddenVariables.Clone(package);
            package.PrivateVariables = this.PrivateVariables.Clone(package);
            package.Path = this.Path;
            package.Version = new AMVersion(this.Version.VersionNumber, this.Version.EnvironmentPrefix);
            package.PackageCategory = this.PackageCategory == null ? null : this.PackageCategory.Clone();
            package.Targets = (EditableList<Target>)this.Targets.Clone();

            return package;
        }

        /// <summary>
        /// Removing or editing a child must not change this package, so both callbacks are left
        /// empty on purpose.
        /// </summary>
        void IParent.RemoveChild(IChild child)
        {
            /* Do nothing. We don't want to do anything when a child is removed in this object! */
        }

        void IParent.ApplyEditChild(IChild child)
        {
            /* Do nothing. We don't want to do anything when a child is edited in this object! */
        }

        /// <summary>
        /// This method returns a list of all variables that are merged accross an AmPackage for the DTAPPackageSettingsView
        /// It will merge the private variables and the global variables from the local setting and keep the default values.
        /// It will not merge the ones from the repository. This will be handled when the variables are bound to the view.
        /// </summary>
        /// <returns>The merged list of variables from an AmPackage</returns>
        public IEnumerable<IAmVariable> GetVariablesForDtapPackageSettingsView()
        {
            // Private variables come first, then global ones; values from the repository are not
            // merged here.
            AmVariables variables = new AmVariables(this);
            variables.AddRange(PrivateVariables);
            variables.AddRange(GlobalVariables);

            return variables;
        }

        /// <inheritdoc />
        public IEnumerable<AmMediaRevision> GetMediaRevisions()
        {
            // Yields zero or one revision, since a package holds at most one media revision.
            List<AmMediaRevision> revisions = new List<AmMediaRevision>();
            if (this.MediaRevision != null)
            {
                revisions.Add(this.MediaRevision);
            }

            return revisions;
        }

        /// <summary>
        /// Run after mapping: action set nesting is rebuilt first, then the media revision is
        /// linked to its media.
        /// </summary>
        public void DoCustomMapping()
        {
            FixActionSetMapping();
            MapRevision();
        }

        /// <summary>
        /// This method fixes the mapping of the actionsets and their children.
        /// We expect that the parent id is always correct, so we will search all actionsets in their parents to fix the nested actionsets.
        /// </summary>
        private void FixActionSetMapping()
        {
            // After mapping, every action set lies flat in the top-level list; ones with an empty
            // InitialParentId are roots and their descendants are attached below them.
            foreach (var child in ActionSets.Where(a => a.InitialParentId == Guid.Empty))
            {
                FixActionSetParentAndChildren(child);
            }


            //We have to remove all the actionsets with a filled InitialParentId, otherwise we will have duplicates because of mapping.
            foreach (var actionSetToRemove in ActionSets.Where(a => a.InitialParentId != Guid.Empty).ToList())
            {
                ActionSets.Remove(actionSetToRemove);
            }
        }

        /// <summary>
        /// Searches the actionsets who have the given parent and sets their parent and adds them to the parent.
        /// This method is recursive for the children.
        /// </summary>
        /// <param name="parent">The parent for which we will search all children to fix</param>
        private void FixActionSetParentAndChildren(AmActionSet parent)
        {
            // Snapshot with ToList because the set is recursed into and its children are added to
            // during the loop; children whose parent id never matches a root are later dropped
            // without being attached.
            foreach (var child in ActionSets.Where(a => a.InitialParentId == parent.Id).ToList())
            {
                child.SetParent(parent);
                parent.ActionSets.Add(child);

                FixActionSetParentAndChildren(child);
            }
        }

        /// <summary>
        /// Links the revision to its media info; when that media no longer exists the revision is
        /// removed instead of failing the load.
        /// </summary>
        private void MapRevision()
        {
            if (this.MediaRevision != null)
            {
                try
                {
                    AmMediaInfo mediaInfo = AmMediaInfo.GetMediaInfo(this.MediaRevision.MediaId);
                    this.MediaRevision.SetParent(mediaInfo);
                }
                catch (ObjectNotFoundDataPortalException)
                {
                    //Because this is huge performance issues, so media is not saved when not there #22751
                    this.MediaRevision = null;
                }
            }
        }
    }
}
