/*
 * Checks two domain rules. A DTAP chain may hold at most one Production and one Acceptance
 * environment, while other types may repeat. MediaInfo equality, hashing and string forms depend
 * only on vendor, name, language and version. The theory runs the duplicate check once for each
 * limited type, through both Add and the indexer.
 */
using System;
using System.Linq;
using BraviDor.Data;
using BraviDor.Data.Types;
using Xunit;
using Environment = BraviDor.Data.Environment;

namespace BraviDor.Tests.Data;

/// <summary>Job 7: one Production and one Acceptance per DTAP chain. Job 10: media identity and names.</summary>
public class DtapChainAndMediaTests
{
    [Theory]
    [InlineData(EnvironmentType.Production)]
    [InlineData(EnvironmentType.Acceptance)]
    public void DtapChain_ASecondProductionOrAcceptanceThrowsAndIsRemoved(EnvironmentType type)
    {
        var chain = new DtapChain();
        var first = new Environment { Type = type };
        chain.Environments.Add(first);
        chain.Environments.Add(new Environment { Type = EnvironmentType.Testing });

        // Both Add and the indexer setter are expected to throw InvalidOperationException.
        var error = Assert.Throws<InvalidOperationException>(() => chain.Environments.Add(new Environment { Type = type }));
        Assert.Equal($"Unable to add more than one {type} environment to the Dtap chain.", error.Message);
        Assert.Throws<InvalidOperationException>(() => chain.Environments[1] = new Environment { Type = type });

        // After the failed replace at index 1, only the first environment is expected to remain.
        // The Testing environment that sat in that slot is gone as well.
        Assert.Equal(new[] { first }, chain.Environments.Where(e => e.Type == type));
        Assert.Single(chain.Environments);
    }

    [Fact]
    public void DtapChain_OtherTypesMayRepeat()
    {
        var chain = new DtapChain();
        foreach (var type in new[] { EnvironmentType.Testing, EnvironmentType.Testing, EnvironmentType.DevelopmentIntegration,
                     EnvironmentType.DevelopmentIntegration, EnvironmentType.Production, EnvironmentType.Acceptance })
        {
            chain.Environments.Add(new Environment { Type = type });
        }

        // Six entries: repeated Testing and DevelopmentIntegration are allowed, plus one each of
        // the two limited types.
        Assert.Equal(6, chain.Environments.Count);
    }

    /// <summary>
    /// Every field but Version is fixed, so two calls differ only in Id.
    /// </summary>
    private static MediaInfo Media(string version = "1.0") =>
        new() { Vendor = "Acme", SoftwareName = "Tool", Language = "EN", Version = version };

    private class DerivedMediaInfo : MediaInfo
    {
    }

    [Fact]
    public void MediaInfo_EqualityIgnoresIdAndRevisions()
    {
        var a = Media();
        var b = Media();
        b.Revisions.Add(3);

        Assert.NotEqual(a.Id, b.Id);
        // Equal even though the ids differ and b has a revision. A subclass instance with the same
        // fields is not equal, so the runtime type must match exactly.
        Assert.Equal(a, b);
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        Assert.NotEqual(a, Media("2.0"));
        Assert.False(a.Equals(null));
        Assert.False(a.Equals(new DerivedMediaInfo { Vendor = "Acme", SoftwareName = "Tool", Language = "EN", Version = "1.0" }));
        // Three equal values collapse to one under MediaComparer.
        Assert.Single(new[] { a, b, Media() }.Distinct(new MediaComparer()));
    }

    [Fact]
    public void MediaInfo_StringFormsAndRevisions()
    {
        var media = Media();
        media.Revisions.AddRange(new[] { 1, 2 });

        // ToString leaves out the version. The other two forms add it, and the last uses spaced
        // hyphens: "Acme - Tool - EN - 1.0".
        Assert.Equal("Acme-Tool-EN", media.ToString());
        Assert.Equal("Acme-Tool-EN-1.0", media.ToStringWithVersion());
        Assert.Equal("Acme - Tool - EN - 1.0", media.ToStringVendorNameLanguageVersion());
        // Each revision number becomes a revision entry that carries the media's id.
        Assert.Equal(new[] { (media.Id, 1), (media.Id, 2) }, media.MediaRevisions.Select(r => (r.MediaId, r.Revision)));
    }
}
