/*
 * Checks the lookups an Environment makes against a share folder and its own lists. These cover
 * imported file and folder paths, environment variable expansion, the service account for a
 * collection, a computer's collection, and package category chains. Each test instance creates its
 * own temp share as root, points the Environment's Path at it, and deletes it in Dispose. Files
 * written by Touch therefore never carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AM.Data.WellKnown;
using BraviDor.Data;
using BraviDor.Data.Types;
using Xunit;
using Environment = BraviDor.Data.Environment;
using File = System.IO.File;

namespace BraviDor.Tests.Data;

/// <summary>Jobs 2-5: imported files on the share, text expansion, service account, category chains.</summary>
public class EnvironmentLookupTests : IDisposable
{
    private readonly string root = Directory.CreateTempSubdirectory("bravidor-share").FullName;
    private readonly Environment env;

    public EnvironmentLookupTests() => env = new Environment { Path = root };

    public void Dispose() => Directory.Delete(root, true);

    // The share keeps the code's own folders, config/files and config/packages/<id>/Files.
    private string Touch(string folder, string name)
    {
        // Creates the folders along the way and writes a one-character file. It returns the full
        // path that the lookups are expected to give back.
        var path = Path.Combine(root, folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, "x");
        return path;
    }

    [Fact]
    public void ImportedFile_NewFormFirstThenTheOlderFormElseEmpty()
    {
        var file = new ImportedFile { Id = Guid.NewGuid(), Name = "setup.txt" };

        // Nothing is on disk yet, so the lookup gives an empty string rather than a path.
        Assert.Equal(string.Empty, env.GetImportedFilePath(file));
        // Only the older form setup.txt.<id> exists, so that form is found.
        var older = Touch(Path.Combine("config", "files"), $"setup.txt.{file.Id}");
        Assert.Equal(older, env.GetImportedFilePath(file));
        // Once setup.<id>.txt also exists, the newer form wins.
        var newer = Touch(Path.Combine("config", "files"), $"setup.{file.Id}.txt");
        Assert.Equal(newer, env.GetImportedFilePath(file));

        file.PackageGuid = Guid.NewGuid();
        // With a PackageGuid set, the newer shared file is no longer returned. The lookup expects
        // the newer form in the package folder and falls back to the older shared form.
        Assert.Equal(older, env.GetImportedFilePath(file));
        var inPackage = Touch(Path.Combine("config", "packages", file.PackageGuid.ToString(), "Files"), $"setup.{file.Id}.txt");
        Assert.Equal(inPackage, env.GetImportedFilePath(file));

        // A null file, a file without an id, and a file without a name each give an empty string.
        Assert.Equal(string.Empty, env.GetImportedFilePath(null));
        Assert.Equal(string.Empty, env.GetImportedFilePath(new ImportedFile { Name = "setup.txt" }));
        Assert.Equal(string.Empty, env.GetImportedFilePath(new ImportedFile { Id = file.Id }));
    }

    [Fact]
    public void ImportedFolder_PackageZipWhenItExistsElseTheSharedFilesPath()
    {
        var folder = new ImportedFolder { Id = Guid.NewGuid(), Name = "scripts", PackageGuid = Guid.NewGuid() };
        var shared = Path.Combine(root, "config", "files", $"scripts.{folder.Id}.zip");

        // Unlike a file, a folder falls back to the shared zip path even when that zip does not
        // exist.
        Assert.Equal(shared, env.GetImportedFolderPath(folder));
        var inPackage = Touch(Path.Combine("config", "packages", folder.PackageGuid.ToString(), "Files"), $"scripts.{folder.Id}.zip");
        Assert.Equal(inPackage, env.GetImportedFolderPath(folder));
        // A folder without a name gives an empty string.
        Assert.Equal(string.Empty, env.GetImportedFolderPath(new ImportedFolder { Id = folder.Id }));
    }

    [Fact]
    public void ImportedFileOrFolder_StampsThePackageIdOnlyForPackageVariables()
    {
        var package = new Package();
        var plugin = new Plugin();
        env.Packages.Add(package);
        env.Plugins.Add(plugin);
        var file = new ImportedFile { Id = Guid.NewGuid(), Name = "a.cfg" };
        var inPackage = Touch(Path.Combine("config", "packages", package.Id.ToString(), "Files"), $"a.{file.Id}.cfg");

        // The variable's parent is a package in the environment, so the lookup stamps that package
        // id onto the file and finds the file in the package folder.
        Assert.Equal(inPackage, env.GetImportedFileOrFolderPath(new Variable(package.Id) { Value = file }));
        Assert.Equal(package.Id, file.PackageGuid);

        var folder = new ImportedFolder { Id = Guid.NewGuid(), Name = "f" };
        Assert.Equal(Path.Combine(root, "config", "files", $"f.{folder.Id}.zip"),
            env.GetImportedFileOrFolderPath(new Variable(plugin.Id) { Value = folder }));
        // For a plugin's variable, the folder is left unstamped and resolves to the shared zip.
        Assert.Equal(Guid.Empty, folder.PackageGuid);

        // A null variable, a parent that is neither a known package nor a known plugin, and a
        // value that is not an imported file or folder each give an empty string.
        Assert.Equal(string.Empty, env.GetImportedFileOrFolderPath(null));
        Assert.Equal(string.Empty, env.GetImportedFileOrFolderPath(new Variable(Guid.NewGuid()) { Value = file }));
        Assert.Equal(string.Empty, env.GetImportedFileOrFolderPath(new Variable(plugin.Id) { Value = "text" }));
    }

    /// <summary>
    /// First case: OUTER expands to %BRAVIDOR_INNER%\x, and a second pass turns that into inner\x,
    /// so expansion repeats until nothing changes. Second case: each &lt;name&gt; becomes %name%
    /// and is then expanded, while the undefined %b% and %c d% stay as written. Third case:
    /// noEscape leaves &lt;Temp Dir&gt; untouched.
    /// </summary>
    [Theory]
    [InlineData("%BRAVIDOR_OUTER%", false, "inner\\x")]
    [InlineData("a <b> <c d> <%BRAVIDOR_INNER%>", false, "a %b% %c d% %inner%")]
    [InlineData("<Temp Dir>\\%BRAVIDOR_INNER%", true, "<Temp Dir>\\inner")]
    public void ExpandEnvironmentVariables_ExpandsUntilStableAndEscapesAngleNames(string text, bool noEscape, string expected)
    {
        // These are process-wide variables, so every test running in the process sees them.
        System.Environment.SetEnvironmentVariable("BRAVIDOR_OUTER", "%BRAVIDOR_INNER%\\x");
        System.Environment.SetEnvironmentVariable("BRAVIDOR_INNER", "inner");

        Assert.Equal(expected, Environment.ExpandEnvironmentVariables(text, noEscape));
    }

    private Variable AddGlobal(Guid pluginId, Guid variableId, Credentials value)
    {
        var variable = new Variable(pluginId, VariableScope.Global) { Id = variableId, Value = value };
        env.Variables.Add(variable);
        return variable;
    }

    [Fact]
    public void ServiceAccount_CollectionOverrideThenGlobal_HypervisorForGoldenImageCollections()
    {
        var adPlugin = WellKnown.Plugins.ActiveDirectory.Id;
        var adVariable = WellKnown.Plugins.ActiveDirectory.ServiceAccountVariable.Id;
        var hvPlugin = WellKnown.Plugins.Hypervisor.Id;
        var hvVariable = WellKnown.Plugins.Hypervisor.AdCredentialsConfigVariable.Id;
        var plain = new Collection();
        var golden = new Collection { EventMapId = WellKnown.EventMaps.GoldenImageEventMap.Id };
        env.Collections.AddRange(new[] { plain, golden });

        // With no variable set, both lookups give null.
        Assert.Null(env.GetServiceAccount());
        Assert.Null(env.GetServiceAccount(plain.Id));

        var ad = new Credentials { UserName = "svc-ad", Password = "p" };
        var adGlobal = AddGlobal(adPlugin, adVariable, ad);
        // The ActiveDirectory global answers when no collection is given, for an unknown
        // collection id, and for a plain collection. It does not answer for a golden-image
        // collection, which reads only the Hypervisor variable.
        Assert.Same(ad, env.GetServiceAccount());
        Assert.Same(ad, env.GetServiceAccount(Guid.NewGuid()));
        Assert.Same(ad, env.GetServiceAccount(plain.Id));
        Assert.Null(env.GetServiceAccount(golden.Id));

        var onCollection = new Credentials { UserName = "svc-col" };
        plain.OverriddenVariables.Add(new OverriddenVariable(adGlobal, onCollection, new List<VariableFilter>()));
        // An override of the ActiveDirectory variable on a collection wins over the global for
        // that collection.
        Assert.Same(onCollection, env.GetServiceAccount(plain.Id));

        var hv = new Credentials { UserName = "svc-hv" };
        var hvGlobal = AddGlobal(hvPlugin, hvVariable, hv);
        Assert.Same(hv, env.GetServiceAccount(golden.Id));
        var onGolden = new Credentials { UserName = "svc-gold" };
        golden.OverriddenVariables.Add(new OverriddenVariable(hvGlobal, onGolden, new List<VariableFilter>()));
        // The same override rule holds for the Hypervisor variable on the golden-image collection.
        Assert.Same(onGolden, env.GetServiceAccount(golden.Id));
    }

    [Theory]
    [InlineData("PC1", true)]
    [InlineData("pc1", false)]
    public void ComputerCollectionId_ExactNameOrEmpty(string name, bool found)
    {
        var collectionId = Guid.NewGuid();
        env.Computers.Add(new Computer { Name = "PC1", CollectionId = collectionId });

        // Name matching is case-sensitive: "pc1" finds nothing and gives Guid.Empty.
        Assert.Equal(found ? collectionId : Guid.Empty, env.GetComputerCollectionId(name));
    }

    [Fact]
    public void PackageCategoryChain_RootFirst_AndPath()
    {
        var tools = new PackageCategory { Name = "Tools" };
        var editors = new PackageCategory { Name = "Editors", Parent = tools };
        var text = new PackageCategory { Name = "Text", Parent = editors };
        // Added out of order, so the chain must be built from the Parent links, not from list
        // order.
        env.PackageCategories.AddRange(new[] { text, tools, editors });

        // Root first, ending with the category asked for. An unknown id gives null, not an empty
        // list.
        Assert.Equal(new[] { tools, editors, text }, env.GetPackageCategoryWithParents(text.Id));
        Assert.Equal(new[] { tools }, env.GetPackageCategoryWithParents(tools.Id));
        Assert.Null(env.GetPackageCategoryWithParents(Guid.NewGuid()));
        // ParentId is expected to follow the Parent object.
        Assert.Equal(editors.Id, text.ParentId);
        // GetPath joins the names root first with the platform separator, giving
        // Tools/Editors/Text on Linux.
        Assert.Equal(string.Join(Path.DirectorySeparatorChar, "Tools", "Editors", "Text"), text.GetPath());
        Assert.Equal("Tools", tools.GetPath());
    }

    [Fact]
    public void Filter_ShowsItsNameAndKeepsItsId()
    {
        var id = Guid.NewGuid();
        var filter = new Filter { Id = id, Name = "Servers" };
        Assert.Equal("Servers", filter.ToString());
        Assert.Equal(id, filter.Id);
    }
}
