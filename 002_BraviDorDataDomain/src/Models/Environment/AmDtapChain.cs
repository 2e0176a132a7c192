/*
 * Models a dtap chain, a named group of environments, as a serializable business object that
 * validates its name and id for uniqueness and stores itself through the environments repository.
 * NewAmDtapChain builds an empty chain. GetAmDtapChain sends a criteria holding the chain id and
 * an environment id to DataPortal.Fetch. The protected overrides each take the environments
 * repository from the current application context's data manager container and forward one delete,
 * edit, get or add call to it. The two IParent members do nothing, so child notifications never
 * change the chain.
 */
using System;
using System.Collections.Generic;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Icons;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation.Rules;

namespace BraviDor.Data.Domain.Models.Environment;

[Serializable]
public class AmDtapChain : ConcreteObject<AmDtapChain>, IParent
{
    /// <summary>
    /// The constructor is private, so chains come only from the factories. A new chain starts with
    /// an empty environment collection, the default icon for this type and an empty description, so
    /// Description is never null before a caller sets it.
    /// </summary>
    private AmDtapChain()
    {
        Environments = AmEnvironments.NewAmEnvironments();
        Icon = AmIconFactory.GetDefaultAmIcon(typeof(AmDtapChain));
        Description = string.Empty;
    }

    /// <summary>
    ///     The environments in the dtap chain.
    /// </summary>
    public AmEnvironments Environments { get; private set; }

    public string Description { get; set; }

    /// <summary>
    /// Name and Id each get a uniqueness rule among dtap chains. Environments is registered with a
    /// SimpleValidator and no named rule.
    /// </summary>
    protected override List<IValidator> GetCustomRules()
    {
        return new()
        {
            new Validator("Name", new UniqueNameValidationRule<AmDtapChain>()),
            new Validator("Id", new UniqueIdRule<AmDtapChain>()),
            new SimpleValidator("Environments")
        };
    }

    /// <summary>
    ///     Create new dtap chain object.
    /// </summary>
    public static AmDtapChain NewAmDtapChain()
    {
        return new();
    }

    /// <summary>
    ///     Returns dtap chain for given dtap chain id.
    /// </summary>
    public static AmDtapChain GetAmDtapChain(Guid id, Guid environmentId)
    {
        // The criteria carries both the chain id and the environment id. FetchInObject below uses
        // only the Id it exposes as an IIdObject.
        return DataPortal.Fetch<AmDtapChain>(new Criteria(typeof(AmDtapChain), id, environmentId));
    }

    protected override void DeleteInObject(Criteria criteria)
    {
        // Deletion needs a criteria that also implements IIdObject. Any other criteria throws, and
        // nothing is deleted.
        if (criteria is not IIdObject idObject) throw new InvalidArgumentException();

        ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository()
            .DeleteDtapChain(idObject.Id);
    }

    protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
    {
        var dtapChain = obj as AmDtapChain;
        if (dtapChain is null) throw new InvalidArgumentException();

        ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository().EditDtapChain(dtapChain);
        return new();
    }

    protected override DataPortalResult FetchInObject(Criteria criteria)
    {
        if (criteria is not IIdObject idObject) throw new InvalidArgumentException();
        // Whatever the repository returns, null included, becomes the Result without any further
        // check.
        var dtapChain = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository()
            .GetDtapChain(idObject.Id);
        return new() { Result = dtapChain };
    }

    protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
    {
        // Create uses a type pattern and Update uses an 'as' cast. Both reject anything that is
        // not an AmDtapChain before the repository is called.
        if (obj is not AmDtapChain dtapChain) throw new InvalidArgumentException();

        ApplicationContext.Current.GetContext<IDataManagerContainer>().GetEnvironmentsRepository().AddDtapChain(dtapChain);

        return new();
    }

    public void RemoveChild(IChild child)
    {
        // this is a response to the deserialization.
    }

    public void ApplyEditChild(IChild child)
    {
        // this is a response to the deserialization.
    }
}
