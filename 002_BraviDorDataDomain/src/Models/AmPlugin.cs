/*
 * Defines the plugin business object, which holds private variables, global variables and
 * metadata, and supports only fetch and update through the data portal. GetPlugin sends the plugin
 * id and environment id to the data portal, and FetchInObject loads the plugin from that
 * environment's repository. UpdateInObject writes back only the global variables.
 */
using System;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Mapping;

namespace BraviDor.Data.Domain.Models;

public class AmPlugin : ConcreteObject<AmPlugin>, IMetadataContainer, IParent, IAmVariablesContainer, IAmGlobalVariablesContainer
{
    private new const string TypeName = "AmPlugin";

    [AmNotNull]
    public AmVariables PrivateVariables { get; internal set; } = default!;

    [AmNotNull]
    public AmGlobalVariables GlobalVariables { get; private set; }

    [MappedTo("Metadata")]
    [AmNotNull]
    public BraviDor.Data.Types.Metadata Metadata { get; internal set; }

    /// <summary>
    /// Builds global and private variables owned by this plugin, plus fresh metadata and the
    /// default icon. Outside code gets an instance only through NewAmPlugin or a fetch.
    /// </summary>
    private AmPlugin()
    {
        GlobalVariables = AmGlobalVariables.NewAmGlobalVariables(this);
        Metadata = BraviDor.Data.Types.Metadata.CreteNewMetadata();
        Icon = AmIcon.GetDefaultIcon(typeof(AmPlugin));
        PrivateVariables = new(this);
    }

    public static AmPlugin NewAmPlugin()
    {
        return new AmPlugin();
    }

    public static AmPlugin GetPlugin(Guid pluginId, Guid environmentId)
    {
        return DataPortal.Fetch<AmPlugin>(new Criteria(typeof(AmPlugin), pluginId.ToString(), environmentId.ToString()));
    }

    /// <inheritdoc />
    protected override void DeleteInObject(Criteria criteria)
    {
        // Plugins cannot be deleted through the data portal, so any delete request fails here.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
    {
        AmPlugin? plugin = obj as AmPlugin;

        if (plugin == null)
        {
            throw new InvalidArgumentException(
                $"Received invalid {TypeName} object in UpdateInObject() in {TypeName}");
        }

        // Only GlobalVariables goes to the repository. Changes to private variables, metadata or
        // name are not saved by an update.
        ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository
            .UpdatePluginVariables(plugin.GlobalVariables);
        return new DataPortalResult();
    }

    /// <inheritdoc />
    protected override DataPortalResult FetchInObject(Criteria criteria)
    {
        DataPortalResult result = new DataPortalResult();
        var plugin = ApplicationContext.Current.GetContext<IDataManagerContainer>()
            .GetById(criteria.GetEnvironmentId()).Repository
            .GetPlugin(new Guid(criteria.Id));

        if (plugin == null)
        {
            throw new ObjectNotFoundDataPortalException($"Plugin with this id {criteria.Id} does not exist.");
        }

        // The environment comes from the criteria, so a loaded plugin carries the environment it
        // was fetched from. new Guid throws FormatException if the criteria string is not a GUID.
        plugin.EnvironmentInfo = new IdObject(new Guid(criteria.EnvironmentId));

        result.Result = plugin;
        return result;
    }

    /// <inheritdoc />
    protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
    {
        // Plugins cannot be created through the data portal, so inserting a new plugin fails here.
        throw new NotSupportedException();
    }

    public void RemoveChild(IChild child)
    {
        /* As we do not want to have plugins in the picker tree, nothing should be done here
         */
    }

    public void ApplyEditChild(IChild child)
    {
        /* As we do not want to have plugins in the picker tree, nothing should be done here
         */
    }
}
