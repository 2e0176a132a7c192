/*
 * Checks how action items are built from a template, and how action sets, variables and overridden
 * variables are cloned. Template builds a template with two fields. One is a required list field
 * with a fixed id. The other is an imported-file field with no id of its own. The tests compare
 * each instance against the template to show that values are copied, not shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Data;

/// <summary>Job 6: action items from a template, and cloning sets, items and variables.</summary>
public class ActionItemTests
{
    /// <summary>
    /// Static and shared by every test. The Groups field keeps one id, which CreateInstance is
    /// expected to carry into every instance.
    /// </summary>
    private static readonly Guid FieldId = Guid.NewGuid();

    private static ActionItemTemplate Template(bool isValid = true)
    {
        var template = new ActionItemTemplate { Name = "Copy", IsValid = isValid };
        template.Fields.Add(new ActionItemVariable
        {
            Id = FieldId, Name = "Groups", Description = "d", IsRequired = true, DisplayOrderNumber = 3,
            Type = typeof(EditableList<string>), Value = new EditableList<string> { "admins" }
        });
        // The Source field has no Id set, so the test can check that the instance gives it a fresh
        // one.
        template.Fields.Add(new ActionItemVariable { Name = "Source", Value = new ImportedFile { Id = Guid.NewGuid() } });
        return template;
    }

    [Fact]
    public void CreateInstance_CopiesEachFieldClonesValuesAndStampsImportedFiles()
    {
        var componentId = Guid.NewGuid();
        var template = Template();

        var item = template.CreateInstance(componentId);

        Assert.Same(template, item.ActionItemTemplate);
        Assert.Equal("Copy", item.Name);
        Assert.NotEqual(Guid.Empty, item.Id);
        var groups = item.Variables[0];
        Assert.Equal((FieldId, "Groups", "d", true, 3, typeof(EditableList<string>)),
            (groups.Id, groups.Name, groups.Description, groups.IsRequired, groups.DisplayOrderNumber, groups.Type));
        // For this required field, the expected friendly name adds " *" to the name.
        Assert.Equal("Groups *", groups.FriendlyName);
        Assert.Equal(new[] { "admins" }, (EditableList<string>)groups.Value);
        // Both the value and VariableValue must be new objects, even though the list contents
        // match.
        Assert.NotSame(template.Fields[0].Value, groups.Value);
        Assert.NotSame(template.Fields[0].VariableValue, groups.VariableValue);
        Assert.All(item.Variables, v => Assert.Equal((item.Id, componentId), (v.ActionItemId, v.ParentId)));

        var source = item.Variables[1];
        Assert.NotEqual(Guid.Empty, source.Id);
        Assert.Equal(componentId, ((ImportedFile)source.Value).PackageGuid);
        // The template's own ImportedFile stays unstamped. So CreateInstance stamps the component
        // id on a copy, not on the shared file.
        Assert.Equal(Guid.Empty, ((ImportedFile)template.Fields[1].Value).PackageGuid);
        Assert.Equal(VariableScope.ActionItem, source.VariableScope);

        // An invalid template gives null instead of an item.
        Assert.Null(Template(isValid: false).CreateInstance(componentId));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ActionSetClone_RepointsIdsOnlyWhenAsked(bool replaceIds)
    {
        var set = new ActionSet { Name = "Install", ParentId = Guid.NewGuid(), PluginId = Guid.NewGuid(), Enabled = true };
        var item = Template().CreateInstance(set.ParentId);
        item.ActionSetId = set.Id;
        item.Name = "Copy files";
        set.ActionItems.Add(item);

        var clone = set.Clone(replaceIds);

        var clonedItem = Assert.Single(clone.ActionItems);
        Assert.NotSame(item, clonedItem);
        Assert.Equal((set.Name, set.ParentId, set.PluginId, true), (clone.Name, clone.ParentId, clone.PluginId, clone.Enabled));
        Assert.Equal("Copy files", clonedItem.Name);
        // With replaceIds, the set and the item both get new ids; without it, both keep their old
        // ones. Either way, the item's ActionSetId follows the cloned set and variable ids never
        // change.
        Assert.Equal(replaceIds, clone.Id != set.Id);
        Assert.Equal(replaceIds, clonedItem.Id != item.Id);
        Assert.Equal(clone.Id, clonedItem.ActionSetId);
        Assert.Equal(item.Variables.Select(v => v.Id), clonedItem.Variables.Select(v => v.Id));
        Assert.All(clonedItem.Variables, v => Assert.Equal(clonedItem.Id, v.ActionItemId));
        // The variables are new objects even though their ids match the originals.
        Assert.DoesNotContain(clonedItem.Variables, v => item.Variables.Contains(v));
        Assert.NotSame(item.Variables[0].Value, clonedItem.Variables[0].Value);
    }

    [Fact]
    public void VariableClone_KeepsTheIdAndCopiesACloneableValue()
    {
        var groups = new EditableList<string> { "admins" };
        var variable = new Variable(Guid.NewGuid(), VariableScope.Global) { Name = "Groups", Type = typeof(EditableList<string>), Value = groups };
        variable.VariableFilters.Add(new VariableFilter(variable, "x", 1, 0));

        var clone = (Variable)variable.Clone();

        Assert.Equal((variable.Id, variable.ParentId, "Groups", VariableScope.Global), (clone.Id, clone.ParentId, clone.Name, clone.VariableScope));
        // TypeName is expected to be the full name of Type.
        Assert.Equal(typeof(EditableList<string>).FullName, clone.TypeName);
        Assert.Same(groups, variable.Value);
        // The clone copies the list value, so later edits to groups do not reach the clone.
        Assert.NotSame(groups, clone.Value);
        Assert.Equal(groups, (EditableList<string>)clone.Value);
        Assert.NotSame(variable.VariableFilters, clone.VariableFilters);
        // The filter list is new, but it holds the same filter objects.
        Assert.Same(variable.VariableFilters[0], clone.VariableFilters[0]);
    }

    [Fact]
    public void OverriddenVariableClone_CopiesACloneableValue()
    {
        var groups = new EditableList<string> { "a" };
        var overridden = new OverriddenVariable(new Variable(Guid.NewGuid(), VariableScope.Global), groups, new List<VariableFilter>());

        // Only the value is checked: the clone must hold a copy of the list, not the same
        // instance.
        var clone = (OverriddenVariable)overridden.Clone();

        Assert.Same(groups, overridden.Value);
        Assert.NotSame(groups, clone.Value);
    }
}
