/*
 * Checks how Environment resolves one variable for a given scope and element, and how GetVariables
 * stacks the variables of plugin, collection, computer, package and action item into one list. The
 * fixture builds a child collection under a parent, puts a computer in the child, and adds a
 * plugin global with value 1. Tests attach OverriddenVariable entries at various levels and assert
 * by reference which object wins. The most specific holder wins, and an element id the environment
 * does not know falls back to the global.
 */
using System;
using System.Collections.Generic;
using BraviDor.Data;
using BraviDor.Data.Types;
using Xunit;
using Environment = BraviDor.Data.Environment;

namespace BraviDor.Tests.Data;

/// <summary>Job 1: the value a variable has at a scope, and the layered variable list.</summary>
public class VariableResolutionTests
{
    private readonly Environment env = new();
    private readonly Plugin plugin = new();
    private readonly Package package = new();
    private readonly Collection parent = new();
    private readonly Collection child = new();
    private readonly Computer computer = new() { Name = "PC1" };
    /// <summary>
    /// This is the plugin global that every lookup resolves; its Id is the variable key passed to
    /// GetVariable.
    /// </summary>
    private readonly Variable global;

    public VariableResolutionTests()
    {
        // The parent link is what lets a lookup climb from the child collection to the parent.
        child.Parent = parent;
        // The computer names its collection only by id, so resolution must find that collection in
        // env.Collections.
        computer.CollectionId = child.Id;
        env.Plugins.Add(plugin);
        env.Packages.Add(package);
        env.Collections.AddRange(new[] { parent, child });
        env.Computers.Add(computer);
        global = AddGlobal(plugin.Id, 1);
    }

    private Variable AddGlobal(Guid parentId, object value)
    {
        var variable = new Variable(parentId, VariableScope.Global) { Value = value };
        env.Variables.Add(variable);
        return variable;
    }

    /// <summary>
    /// Wraps the given variable with a new value and an empty filter list.
    /// </summary>
    private static OverriddenVariable Override(Variable variable, object value) => new(variable, value, new List<VariableFilter>());

    /// <summary>
    /// Every lookup through Get asks for the plugin's global and varies only the scope and element.
    /// </summary>
    private IVariable Get(Scope scope, Guid elementId) => env.GetVariable(global.Id, plugin.Id, scope, elementId);

    [Fact]
    public void PackageScope_TakesThePackageOverrideElseTheGlobal()
    {
        Assert.Same(global, Get(Scope.Package, package.Id));
        // An element id that the environment does not hold still gives the global, not null.
        Assert.Same(global, Get(Scope.Package, Guid.NewGuid()));

        var ov = Override(global, 2);
        package.OverriddenVariables.Add(ov);

        Assert.Same(ov, Get(Scope.Package, package.Id));
        // Passing the package object, instead of a scope and an id, reaches the same override.
        Assert.Same(ov, env.GetVariable(global.Id, plugin.Id, package));
    }

    [Fact]
    public void ComputerScope_TakesItsOwnOverrideThenTheNearestCollectionUpTheChainThenTheGlobal()
    {
        Assert.Same(global, Get(Scope.Computer, computer.Id));

        var onParent = Override(global, 2);
        parent.OverriddenVariables.Add(onParent);
        Assert.Same(onParent, Get(Scope.Computer, computer.Id));

        var onChild = Override(global, 3);
        child.OverriddenVariables.Add(onChild);
        Assert.Same(onChild, Get(Scope.Computer, computer.Id));

        var onComputer = Override(global, 4);
        computer.OverriddenVariables.Add(onComputer);
        Assert.Same(onComputer, Get(Scope.Computer, computer.Id));
        Assert.Same(onComputer, env.GetVariable(global.Id, plugin.Id, computer));

        // An unknown computer id falls back to the global, whatever overrides exist elsewhere.
        Assert.Same(global, Get(Scope.Computer, Guid.NewGuid()));
    }

    [Fact]
    public void CollectionScope_WalksTheParentChainElseTheGlobal()
    {
        Assert.Same(global, Get(Scope.Collection, child.Id));

        var onParent = Override(global, 2);
        parent.OverriddenVariables.Add(onParent);

        Assert.Same(onParent, Get(Scope.Collection, child.Id));
        Assert.Same(onParent, env.GetVariable(global.Id, plugin.Id, child));
        Assert.Same(global, Get(Scope.Collection, Guid.NewGuid()));
    }

    [Fact]
    public void PrivateVariable_OnlyFromItsOwnComponent_AndAnEmptyElementGivesNull()
    {
        var own = new Variable(plugin.Id, VariableScope.Package) { Value = "secret" };
        plugin.PrivateVariables.Add(own);

        // A private variable resolves only at its own plugin. Asked for at a package or a
        // collection, it gives null and does not fall back.
        Assert.Same(own, env.GetVariable(own.Id, plugin.Id, Scope.Plugin, plugin.Id));
        Assert.Null(env.GetVariable(own.Id, plugin.Id, Scope.Package, package.Id));
        Assert.Null(env.GetVariable(own.Id, plugin.Id, Scope.Collection, child.Id));
        // Guid.Empty as the element gives null, even though the global exists.
        Assert.Null(Get(Scope.Package, Guid.Empty));
        // An element object of a type that is not a scope holder throws Exception.
        Assert.Throws<Exception>(() => env.GetVariable(global.Id, plugin.Id, "not a scope element"));
    }

    [Fact]
    public void GetVariables_LayersEachLevelAndReplacesOverridesInPlace()
    {
        var second = AddGlobal(plugin.Id, "b");
        var ofPackage = AddGlobal(package.Id, "p");
        child.Packages.Add(new CollectionPackage(package, 0));

        var collectionOverride = Override(global, 10);
        child.OverriddenVariables.Add(collectionOverride);
        var computerOverride = Override(ofPackage, "pc");
        computer.OverriddenVariables.Add(computerOverride);
        var packageOverride = Override(second, "pkg");
        package.OverriddenVariables.Add(packageOverride);
        var own = new Variable(package.Id);
        package.PrivateVariables.Add(own);

        var set = new ActionSet();
        var item = new ActionItem { Id = Guid.NewGuid() };
        var itemVariable = new ActionItemVariable { Id = Guid.NewGuid(), ParentId = package.Id };
        item.Variables.Add(itemVariable);
        set.ActionItems.Add(item);
        package.ActionSets.Add(set);

        // Plugin globals come first (global, second), then package globals (ofPackage), then the
        // package's private variable, then the item's variable. Each override takes the slot of
        // the variable it overrides and is not appended.
        var expected = new IVariable[] { collectionOverride, packageOverride, computerOverride, own, itemVariable };
        Assert.Equal(expected, env.GetVariables(child, computer, package, item));
        // The id overload also takes the action set id and yields the same list.
        Assert.Equal(expected, env.GetVariables(child.Id, computer.Id, package.Id, set.Id, item.Id));

        // Without a collection, the computer's own collection is layered under its overrides.
        Assert.Equal(expected[..4], env.GetVariables(null, computer, package, null));
        // A computer's collection that the environment does not hold is skipped.
        computer.CollectionId = Guid.NewGuid();
        // With the computer's collection unknown, the collection override drops out, and so does
        // the computer's own override, leaving global and ofPackage plain. The package override
        // still replaces second.
        Assert.Equal(new IVariable[] { global, packageOverride, ofPackage, own }, env.GetVariables(null, computer, package, null));
        // Only the plugin globals are there when nothing else is given.
        Assert.Equal(new IVariable[] { global, second }, env.GetVariables(Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty));
    }
}
