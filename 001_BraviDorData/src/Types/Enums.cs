using System;

namespace BraviDor.Data.Types
{
    /// <summary>
    /// The role of an environment in a DTAP chain.
    /// </summary>
    [Serializable]
    public enum EnvironmentType
    {
        Legacy,
        DevelopmentIntegration,
        Testing,
        Acceptance,
        Production,
        Source,
        Destination
    }

    /// <summary>
    /// The level at which a variable is read or may be overridden.
    /// </summary>
    [Serializable]
    public enum Scope
    {
        Environment,
        Collection,
        Computer,
        Package,
        SelectedPackage,
        Plugin,
        ActionItem
    }

    /// <summary>
    /// Where a variable is defined. ActionItem serves the action item variables of both libraries.
    /// </summary>
    [Serializable]
    public enum VariableScope
    {
        Normal,
        Global,
        Package,
        Plugin,
        ActionItem,
        Overridden
    }
}
