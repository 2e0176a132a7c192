/*
 * Covers creating an action item from a template inside a package, and DoCustomMapping, which
 * rebuilds a package after loading. DoCustomMapping nests a flat list of action sets by
 * InitialParentId and links the media revision or drops it. Tests run against the repository
 * prepared by DomainTest, so a template is stored with AddActionItemTemplate and fetched back
 * before use.
 */
using System;
using System.Linq;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 14: template instances in a package, and nested action sets rebuilt after loading.</summary>
    public class ActionItemTemplateTests : DomainTest
    {
        [Fact]
        public void CreateInstance_AddsAnItemWithAVariablePerField()
        {
            // The template is stored and fetched again, so the instance comes from the template as
            // the repository returns it.
            var stored = AmActionItemTemplate.NewActionItemTemplate();
            stored.Name = "Copy files";
            stored.Fields.Add(Field("Target", typeof(string), "C:\\Temp"));
            stored.Fields.Add(Field("Source", typeof(ImportedFile), new ImportedFile()));
            stored.Fields.Add(Field("Folder", typeof(ImportedFolder), new ImportedFolder()));
            Repository.AddActionItemTemplate(stored);
            var template = AmActionItemTemplate.GetActionItemTemplate(stored.Id, EnvironmentId);
            var package = AmPackage.NewPackage(EnvironmentId);
            var set = AmActionSet.NewActionSet();
            package.ActionSets.Add(set);

            // CreateInstance adds the new item to the given set. Each template field becomes a
            // variable with the same id, name and type.
            var item = template.CreateInstance(package, set);

            Assert.Same(item, Assert.Single(set.ActionItems));
            Assert.Same(set, item.Parent);
            Assert.Same(template, item.ActionItemTemplate);
            Assert.Equal("Copy files", item.Name);
            Assert.Equal(template.Fields.Select(f => (f.Id, f.Name, f.Type)), item.Variables.Select(v => (v.Id, v.Name, v.Type)));
            Assert.All(item.Variables, v => Assert.Same(item, v.Parent));
            Assert.All(item.Variables, v => Assert.Equal(item.Id, v.OriginId));
            // Values are copied, not shared, so editing an item variable cannot change the
            // template field.
            Assert.NotSame(template.Fields[0].VariableValue, item.Variables[0].VariableValue);
            Assert.Equal("C:\\Temp", item.Variables[0].Value);
            // File and folder values are stamped with the package id on the instance, while the
            // template's own values keep Guid.Empty.
            Assert.Equal(package.Id, ((ImportedFile)item.Variables[1].Value).PackageGuid);
            Assert.Equal(package.Id, ((ImportedFolder)item.Variables[2].Value).PackageGuid);
            Assert.Equal(Guid.Empty, ((ImportedFile)template.Fields[1].Value).PackageGuid);
            Assert.Equal(Guid.Empty, ((ImportedFolder)template.Fields[2].Value).PackageGuid);
        }

        [Fact]
        public void DoCustomMapping_NestsFlatActionSetsByInitialParentId()
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            // All sets are added flat to the package; only InitialParentId says where each one
            // belongs.
            var root = Set(package, Guid.Empty, "root");
            var other = Set(package, Guid.Empty, "other");
            var child = Set(package, root.Id, "child");
            var grandChild = Set(package, child.Id, "grandchild");
            var sibling = Set(package, root.Id, "sibling");

            package.DoCustomMapping();

            // After mapping, only sets with an empty InitialParentId stay at package level, in
            // their original order. The others move under their parent, and ParentId is filled
            // from InitialParentId.
            Assert.Equal(new[] { root, other }, package.ActionSets);
            Assert.Equal(new[] { child, sibling }, root.ActionSets);
            Assert.Same(grandChild, Assert.Single(child.ActionSets));
            Assert.Empty(other.ActionSets);
            Assert.Equal((root.Id, child.Id, Guid.Empty), (child.ParentId, grandChild.ParentId, root.ParentId));
            Assert.Same(package, root.Parent);

            // AllActionSets walks depth-first: a set, then all of its descendants, then the next
            // sibling.
            Assert.Equal(new[] { "root", "child", "grandchild", "sibling", "other" }, package.AllActionSets.Select(s => s.Name));
            // GetActionItems(true) takes items from nested sets in the same depth-first order,
            // while false gives only the set's own items.
            Assert.Equal(new[] { "root", "child", "grandchild", "sibling" }, root.GetActionItems(true).Select(i => i.Name));
            Assert.Equal(new[] { "root" }, root.GetActionItems(false).Select(i => i.Name));
        }

        [Fact]
        public void DoCustomMapping_LinksTheMediaRevisionOrDropsItWhenTheMediaIsGone()
        {
            var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
            media.Save();
            var package = AmPackage.NewPackage(EnvironmentId);
            package.MediaRevision = new AmMediaRevision(null) { MediaId = media.Id };

            package.DoCustomMapping();
            // Mapping resolves the revision's MediaId to the stored media info.
            Assert.Same(media, package.MediaRevision.GetMediaInfo());

            media.Delete();
            package.DoCustomMapping();
            // Once the media is deleted, mapping sets the revision to null instead of keeping it.
            Assert.Null(package.MediaRevision);
        }

        /// <summary>
        /// Each set holds one item with the same name, so item order shows the order in which sets
        /// are walked.
        /// </summary>
        private static AmActionSet Set(AmPackage package, Guid initialParentId, string name)
        {
            var set = AmActionSet.NewActionSet();
            set.Name = name;
            set.InitialParentId = initialParentId;
            var item = AmActionItem.NewActionItem();
            item.Name = name;
            set.ActionItems.Add(item);
            package.ActionSets.Add(set);
            return set;
        }

        private static AmActionItemVariable Field(string name, Type type, object value)
        {
            var field = AmActionItemVariable.NewAmActionItemVariable();
            field.Name = name;
            field.Type = type;
            field.Value = value;
            return field;
        }
    }
}
