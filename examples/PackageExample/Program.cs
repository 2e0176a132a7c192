/*
 * Runs the domain against in-memory persistence. It registers one environment manager, the complex
 * validation container and the environments repository in the application context. It then saves a
 * category and a package, fetches the package and saves it again, clones it, shows that an invalid
 * name blocks saving, and prints the menu tree. The context is filled before any business object
 * is created or saved.
 */
using System;
using System.IO;
using System.Linq;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.Domain.Menu;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Persistence;
using BraviDor.Data.Domain.Validation;
using BraviDor.Persistence.Memory;

// What a calling program does: hand in the validation container, the environment managers and
// the environments repository, then work with the business objects.
var environmentId = Guid.NewGuid();
var centralPath = Path.Combine(Path.GetTempPath(), "BraviDorExample");
var dataManagers = new DataManagerContainer();
// Data lives only in memory. Media folders are created under a temp folder named BraviDorExample.
dataManagers.Register(EnvironmentManager.GetEnvironmentManager(environmentId, new MemoryRepository(centralPath)));
ApplicationContext.Current.RegisterContext<IComplexValidationContainer>(new AmComplexValidation());
ApplicationContext.Current.RegisterContext<IDataManagerContainer>(dataManagers);
ApplicationContext.Current.RegisterContext<IAmDtapRepository>(new MemoryDtapRepository());

var category = AmPackageCategory.NewPackageCategory(environmentId);
category.Name = "Office";
category.Save();

var package = AmPackage.NewPackage(environmentId, withoutPackageCategory: true);
package.Name = "Word";
package.PackageCategory = category;
package.Save();
Console.WriteLine($"Saved package \"{package.Name}\" version {package.Version.VersionNumber}");

var fetched = AmPackage.GetPackage(package.Id, environmentId);
fetched.Description = "Word processor";
fetched.Save();
// The printed version shows what a second save of the same package does to VersionNumber.
Console.WriteLine($"Fetched \"{fetched.Name}\" in category \"{fetched.PackageCategory.Name}\", saved again: version {fetched.Version.VersionNumber}");

var copy = fetched.Clone();
copy.Save();
Console.WriteLine($"Cloned to \"{copy.Name}\", a clone of {((BraviDor.Data.BusinessObjects.Cloning.IClonableObject)copy).CloneDetails.OriginalObject.Id == package.Id}");

var invalid = AmPackage.NewPackage(environmentId, withoutPackageCategory: true);
invalid.Name = "Word:2024";
// The broken rules are read before saving so their messages can be printed. Saving the same object
// is then expected to throw InvalidBusinessObjectException, which is caught below.
foreach (var message in invalid.GetBrokenRules().SelectMany(rule => rule.ValidationResult.ErrorMessages))
{
    Console.WriteLine($"\"{invalid.Name}\" is not valid: {message}");
}

try
{
    invalid.Save();
}
catch (InvalidBusinessObjectException)
{
    Console.WriteLine("So it was not saved.");
}

Console.WriteLine("Menu:");
// A local function that indents two spaces per level and recurses into SubItems. Top-level items
// are printed at depth 1, so they start with two spaces.
void Print(AmMenuItem item, int depth)
{
    Console.WriteLine($"{new string(' ', depth * 2)}- {item.DisplayName}");
    item.SubItems.ForEach(subItem => Print(subItem, depth + 1));
}

new MenuItemFactory().GetMenuItems().Items.ForEach(item => Print(item, 1));
