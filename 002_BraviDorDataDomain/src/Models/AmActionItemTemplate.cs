/*
 * Describes an action as a script file, an invocation function, the plugins it can run on and a
 * list of field definitions. CreateInstance turns a template into an action item. It copies each
 * field into a new variable through reflection, stamps imported files and folders with the package
 * Id, and appends the item to an action set. Templates are read-only through the data portal.
 * Fetch loads one from the repository of the environment named in the criteria, and create, update
 * and delete throw NotSupportedException.
 */
using System.Reflection;
using BraviDor.Data.BusinessObjects;
using BraviDor.Data.BusinessObjects.Client;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Server.ServiceContracts;
using BraviDor.Data.BusinessObjects.Validation.Attributes;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Types;

namespace BraviDor.Data.Domain.Models;

[Serializable]
public class AmActionItemTemplate : ConcreteObject<AmActionItemTemplate>, IParent
{
#pragma warning disable CS8618 // Serialization constructor
	/// <summary>
	/// Starts with an empty field list owned by the template and no usable plugins. Validation
	/// requires at least one plugin.
	/// </summary>
	private AmActionItemTemplate()
		: base()
	{
		Fields = new AmActionItemVariables(this);
		UsablePlugins = new List<Guid>();
	}
	
	[AmStringRequired]public string TemplatePath { get; internal set; }
	[AmStringRequired]public string ScriptPath { get; set; }
	[AmStringRequired]public string InvocationFunctionName { get; set; }

	[AmListNotEmpty]
	[AmNotNull]
	public List<Guid> UsablePlugins { get; set; }

	[AmNotNull]public AmActionItemVariables Fields { get; set; }

	#region Factory Methods

	public static AmActionItemTemplate NewActionItemTemplate()
	{
		return new AmActionItemTemplate();
	}

	#endregion

	#region Factory methods

	/// <summary>
	/// This replaces the variable list built by the item's constructor and adds one variable per
	/// template field, in field order. The new item is appended to actionSet.ActionItems.
	/// </summary>
	public AmActionItem CreateInstance(AmPackage package, AmActionSet actionSet)
	{
		var actionItem = AmActionItem.NewActionItem();
		actionItem.ActionItemTemplate = this;
		actionItem.Variables = new AmActionItemVariables(actionItem);

		foreach (var field in Fields)
		{
			actionItem.Variables.Add(CreateVariableInstance(package, actionItem, field));
		}

		actionSet.ActionItems.Add(actionItem);

		return actionItem;
	}

	internal AmActionItemVariable CreateVariableInstance(AmPackage package, AmActionItem actionItem, AmActionItemVariable field)
	{
		// Every public property that has a setter is copied, except VariableValue and
		// VariableFilters. The VariableFilters setter on AmActionItemVariable throws. Skipping
		// VariableValue keeps the new variable's own value holder, and the writable Value property
		// copies the value into it. ICloneable values are cloned and all other values are shared
		// by reference.
		var fieldProperties = field.GetType().GetProperties();

		var variable = AmActionItemVariable.NewAmActionItemVariable();
		variable.Type = field.Type;

		foreach (var property in fieldProperties)
		{
			if (property.CanWrite && property.Name != nameof(field.VariableValue) && property.Name != nameof(field.VariableFilters))
			{
				var targetProperty = variable.GetType().GetProperty(property.Name);
				if (targetProperty != null && targetProperty.CanWrite)
				{
					var value = property.GetValue(field, null);

					targetProperty.SetValue(variable, value is ICloneable cloneable ? cloneable.Clone() : value, null);
				}
			}
		}
		// The variable keeps the field's Id, so instances of the same template reuse the field
		// Ids. Only an empty field Id is replaced with a new Guid.
		variable.Id = field.Id == Guid.Empty ? Guid.NewGuid() : field.Id;

		// OriginId links the variable to its item and is mapped as ActionItemId. It must be set
		// after the reflection copy, which would otherwise leave the field's value in place.
		variable.OriginId = actionItem.Id;
		variable.SetParent(actionItem);

		SetPackageGuidPropertyForImportedFileFolder(package.Id, variable);

		return variable;
	}

	private void SetPackageGuidPropertyForImportedFileFolder(Guid packageId, IAmVariable variable)
	{
		// Imported files and folders are stamped with the owning package's Id. Note that this
		// mutates the value object.
		var value = variable.Value;
		if (value is ImportedFile file)
		{
			file.PackageGuid = packageId;
		}
		else if (value is ImportedFolder folder)
		{
			folder.PackageGuid = packageId;
		}
	}

	#endregion

	/// <summary>
	/// The criteria carry the template Id and the environment Id as strings. FetchInObject below
	/// parses them back to resolve the template.
	/// </summary>
	public static AmActionItemTemplate GetActionItemTemplate(Guid templateId, Guid environmentId)
	{
		return DataPortal.Fetch<AmActionItemTemplate>(new Criteria(typeof(AmActionItemTemplate), templateId.ToString(), environmentId.ToString()));
	}

	/// <summary>
	/// Does nothing, so fields cannot be removed through IParent.
	/// </summary>
	public void RemoveChild(IChild child)
	{
	}

	public void ApplyEditChild(IChild child)
	{
	}

	#region DataPortalMethods

	protected override void DeleteInObject(Criteria criteria)
	{
		throw new NotSupportedException();
	}

	protected override DataPortalResult UpdateInObject(object obj, Guid environmentId)
	{
		throw new NotSupportedException();
	}

	protected override DataPortalResult FetchInObject(Criteria criteria)
	{
		var dataPortalResult = new DataPortalResult();

		// Resolves the data manager for the criteria's environment and asks its repository for the
		// template. A null result becomes ObjectNotFoundDataPortalException.
		var amManager = ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(criteria.GetEnvironmentId());

		var template = amManager.Repository.GetActionItemTemplate(new Guid(criteria.Id));
		if (template == null)
			throw new ObjectNotFoundDataPortalException("Action Item Template with this id " + criteria.Id + " does not exist.");

		dataPortalResult.Result = template;
		return dataPortalResult;
	}

	protected override DataPortalResult CreateInObject(object obj, Guid environmentId)
	{
		throw new NotSupportedException();
	}
	#endregion
#pragma warning restore CS8618 // Serialization constructor
}
