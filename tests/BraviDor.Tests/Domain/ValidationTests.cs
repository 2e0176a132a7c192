/*
 * Tests validation of domain objects: IsValid and GetBrokenRules report broken rules, and Save
 * throws InvalidBusinessObjectException when any rule is broken. Uniqueness rules check what is
 * already stored for the environment, so several facts save one object first and then validate a
 * second. The helpers at the end build unsaved objects with just enough fields set. Messages
 * flattens broken rules into their error texts for exact comparison.
 */
using System;
using System.Linq;
using BraviDor.Data.BusinessObjects.Exceptions;
using BraviDor.Data.BusinessObjects.Validation;
using BraviDor.Data.BusinessObjects.Validation.Rules;
using BraviDor.Data.Domain.Models;
using BraviDor.Data.Domain.Models.Environment;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Validation.Rules;
using BraviDor.Data.Types;
using Xunit;

namespace BraviDor.Tests.Domain
{
    /// <summary>Job 12: validation attributes and the domain's rules through AmComplexValidation.</summary>
    public class ValidationTests : DomainTest
    {
        /// <summary>
        /// Name uniqueness ignores case, so OFFICE clashes with the stored Office; a pipe is
        /// refused, while dashes, spaces and dots are allowed.
        /// </summary>
        [Fact]
        public void PackageName_RejectsInvalidSymbolsAndNamesInUse()
        {
            var stored = Package("Office");
            stored.Save();
            Assert.True(stored.IsValid());

            var other = Package("OFFICE");
            Assert.Equal(new[] { "Name \"OFFICE\" is already in use." }, Messages(other.GetBrokenRules()));
            Assert.Throws<InvalidBusinessObjectException>(() => other.Save());

            Assert.False(Package("a|b").IsValid());
            Assert.True(Package("a-b c.d").IsValid());
        }

        /// <summary>
        /// The other fields are filled so that only the name decides: an underscore is allowed, a
        /// dash is not.
        /// </summary>
        [Fact]
        public void VariableName_MayNotHoldADash()
        {
            var variable = AmVariable.NewAmVariable(EnvironmentId);
            variable.FriendlyName = "Port";
            variable.Type = typeof(int);
            variable.Value = 80;
            variable.Name = "web_port";
            Assert.True(variable.IsValid());

            variable.Name = "web-port";
            Assert.False(variable.IsValid());
        }

        /// <summary>
        /// The prefix is required and must match a pattern that a leading asterisk breaks.
        /// Uniqueness ignores case and the message shows the new prefix, so a stored dev blocks
        /// DEV, while TST stays valid.
        /// </summary>
        [Fact]
        public void EnvironmentPrefix_IsRequiredMatchesItsPatternAndIsUnique()
        {
            Assert.False(Environment("").IsValid());
            Assert.False(Environment("*DEV").IsValid());
            Environment("dev").Save();
            Assert.Equal(new[] { "Prefix \"DEV\" is already in use." }, Messages(Environment("DEV").GetBrokenRules()));
            Assert.True(Environment("TST").IsValid());
        }

        /// <summary>
        /// A chain with one Source is valid; two Source environments break one rule on the chain,
        /// and the list's own broken rules print with an "Environment List: " prefix.
        /// </summary>
        [Fact]
        public void DtapChain_WithTwoSourceEnvironments_ReportsTheEnvironmentList()
        {
            var chain = AmDtapChain.NewAmDtapChain();
            chain.Name = "Main";
            var source = Environment("SRC");
            source.Type = EnvironmentType.Source;
            var other = Environment("OTH");
            chain.Environments.Add(source);
            chain.Environments.Add(other);
            Assert.True(chain.IsValid());

            // Setting the type after adding gets past the list's refusal of a second Source in
            // Add, which is how this broken state is reached for validation to catch.
            other.Type = EnvironmentType.Source;
            var rule = Assert.Single(chain.GetBrokenRules());
            Assert.Contains("more than one environment of type Source", Assert.Single(rule.ValidationResult.ErrorMessages));
            Assert.StartsWith("Environment List: ", chain.Environments.GetBrokenRules().ToString());
        }

        /// <summary>
        /// A required variable holding an empty string is reported as null, and the message names
        /// the variable; a path value clears it.
        /// </summary>
        [Fact]
        public void RequiredActionItemVariable_LeftEmpty_BreaksTheItem()
        {
            var item = AmActionItem.NewActionItem();
            item.Name = "Copy";
            item.ActionItemTemplate = AmActionItemTemplate.NewActionItemTemplate();
            var variable = AmActionItemVariable.NewAmActionItemVariable();
            variable.Name = "Target";
            variable.Type = typeof(string);
            variable.IsRequired = true;
            variable.Value = "";
            item.Variables.Add(variable);

            Assert.Equal(new[] { "Variable \"Target\" cannot be null." }, Messages(item.GetBrokenRules()));
            variable.Value = "C:\\Temp";
            Assert.True(item.IsValid());
        }

        /// <summary>
        /// The filter is valid when its value matches the variable's int type; the string "5"
        /// breaks the type check even though it reads as the same number.
        /// </summary>
        [Fact]
        public void VariableFilter_ValueOfAnotherType_IsBroken()
        {
            var variable = AmVariable.NewAmVariable(EnvironmentId);
            variable.Type = typeof(int);
            var filter = new AmVariableFilter(variable, "Computer = 'A'", 5, 1);
            Assert.True(filter.IsValid());

            filter.Value = "5";
            Assert.Contains("does not match", Assert.Single(Messages(filter.GetBrokenRules())));
        }

        /// <summary>
        /// Each rule runs alone through Validate on one property. An empty password fails
        /// CredentialsNotEmptyRule while the domain-qualified user name passes
        /// CredentialsNameValidRule, and a bare name with a password does the reverse.
        /// ComputerNameMaxLengthRule(8) looks at the part before the first dot: server01 has 8
        /// characters and passes, server001 has 9 and fails.
        /// </summary>
        [Fact]
        public void CredentialsAndComputerNameRules()
        {
            var environment = Environment("DEV");
            string[] Check(ValidationRule rule, string property) => rule.Validate(environment, property).ErrorMessages.ToArray();

            environment.ServiceAccount = new Credentials { UserName = "corp\\svc", Password = "" };
            Assert.Equal(new[] { "Credentials cannot be empty" }, Check(new CredentialsNotEmptyRule(), "ServiceAccount"));
            Assert.Empty(Check(new CredentialsNameValidRule(), "ServiceAccount"));
            environment.ServiceAccount = new Credentials { UserName = "svc", Password = "secret" };
            Assert.Empty(Check(new CredentialsNotEmptyRule(), "ServiceAccount"));
            Assert.Equal(new[] { "Credentials name is invalid" }, Check(new CredentialsNameValidRule(), "ServiceAccount"));

            environment.Name = "server01.corp.local";
            Assert.Empty(Check(new ComputerNameMaxLengthRule(8), "Name"));
            environment.Name = "server001.corp";
            Assert.Single(Check(new ComputerNameMaxLengthRule(8), "Name"));
        }

        /// <summary>
        /// A parent must be stored before a child can refer to it, and an EventMapId that matches
        /// no stored event map breaks the collection.
        /// </summary>
        [Fact]
        public void Collection_NeedsAStoredParentAndAnExistingEventMap()
        {
            var parent = Collection("Parent");
            var child = Collection("Child");
            child.Parent = parent;
            Assert.Equal(new[] { "Parent collection \"Parent\" doesn't exist in this environment." }, Messages(child.GetBrokenRules()));

            parent.Save();
            Assert.True(child.IsValid());

            child.EventMapId = Guid.NewGuid();
            Assert.Contains("doesn't exist in this environment", Assert.Single(Messages(child.GetBrokenRules())));
        }

        /// <summary>
        /// Saving media equal to a stored one in vendor, software name and version is refused;
        /// version 2 makes it distinct and it saves.
        /// </summary>
        [Fact]
        public void Media_EqualToAStoredOne_IsNotSaved()
        {
            Media().Save();
            var media = Media();
            var exception = Assert.Throws<InvalidBusinessObjectException>(() => media.Save());
            Assert.Contains("invalid parameters", exception.Message);

            media.Version = "2";
            media.Save();

            // An edited copy of a saved media is checked against the others, not its stored self.
            var edited = media.Clone();
            // The clone still matches its own stored original, which must not count against it;
            // changing the version to 1 then matches the first stored media and breaks.
            Assert.True(edited.IsValid());
            edited.Version = "1";
            Assert.False(edited.IsValid());
        }

        /// <summary>
        /// Keeps the error texts in rule order, so facts can compare exact arrays.
        /// </summary>
        private static string[] Messages(ValidationRules rules)
        {
            return rules.SelectMany(r => r.ValidationResult.ErrorMessages).ToArray();
        }

        private AmPackage Package(string name)
        {
            var package = AmPackage.NewPackage(EnvironmentId);
            package.Name = name;
            return package;
        }

        private AmCollection Collection(string name)
        {
            var collection = AmCollection.NewCollection(EnvironmentId);
            collection.Name = name;
            return collection;
        }

        /// <summary>
        /// A new Guid name keeps environment names apart, so only the prefix decides uniqueness.
        /// </summary>
        private static AmEnvironment Environment(string prefix)
        {
            var environment = AmEnvironment.NewAmEnvironment();
            environment.Name = Guid.NewGuid().ToString();
            environment.Prefix = prefix;
            return environment;
        }

        /// <summary>
        /// Every call gives the same vendor, software name and version, so a second saved copy
        /// counts as a duplicate.
        /// </summary>
        private AmMediaInfo Media()
        {
            var media = AmMediaInfo.NewAmMediaInfo(EnvironmentId);
            media.Vendor = "V";
            media.SoftwareName = "App";
            media.Version = "1";
            return media;
        }
    }
}
