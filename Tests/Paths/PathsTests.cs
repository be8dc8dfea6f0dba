using System;
using System.Collections.Generic;
using System.Linq;
using GarraNia.Models;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Xunit;

namespace Tests.Paths
{
    public class PathsTests
    {
        [Fact]
        public void LocalPath_CombineGetParentAndAncestry()
        {
            var root = new MountedLocalPath("/data/backup");
            var child = root.Combine("docs").Combine("a.txt");

            Assert.Equal(new MountedLocalPath("/data/backup/docs/a.txt"), child);
            Assert.Equal(root.Combine("docs"), child.GetParent());
            Assert.True(root.IsAncestorOf(child));
            Assert.False(child.IsAncestorOf(root));
            Assert.Equal(new[] { "docs", "a.txt" }, child.GetSegmentsBelowAncestor(root));
            Assert.Equal(".txt", child.GetExtension());
        }

        [Fact]
        public void LocalPath_RejectsARelativePath()
        {
            Assert.Throws<ArgumentException>(() => new MountedLocalPath("data/backup"));
        }

        [Fact]
        public void RemotePath_RelationsIgnoreCaseAndInvalidCharactersAreRefused()
        {
            var root = IBardVisualRemotePath.Wrap(IBardVisualRemotePath.FullPrefix + "?udir/Photos");
            var child = root.Combine("2024");

            Assert.Equal(Ancestry.Ancestor, root.GetRelationTo(child));
            Assert.Equal(Ancestry.Descendant, child.GetRelationTo(root));
            Assert.Equal(Ancestry.Equal, root.GetRelationTo(IBardVisualRemotePath.Wrap(IBardVisualRemotePath.FullPrefix + "?udir/photos")));
            Assert.Equal(Ancestry.Unrelated, root.GetRelationTo(root.GetParent().Combine("Music")));
            Assert.False(IBardVisualRemotePath.IsRemotePathPartValid("a/b"));
            Assert.False(IBardVisualRemotePath.IsRemotePathValid(IBardVisualRemotePath.FullPrefix + "?udir/a|b"));
            Assert.True(IBardVisualRemotePath.IsRemotePathPartValid("ab"));
        }

        [Fact]
        public void PathUtils_MapsALocalDescendantToTheRemoteTreeAndBack()
        {
            var localRoot = new MountedLocalPath("/data/backup");
            var remoteRoot = IBardVisualRemotePath.Wrap(IBardVisualRemotePath.FullPrefix + "?udir/backup");
            var local = localRoot.Combine("docs").Combine("a.txt");

            var remote = PathUtils.TransformDescendants(remoteRoot, localRoot, local);

            Assert.Equal(remoteRoot.Combine("docs").Combine("a.txt"), remote);
            Assert.Equal(local, PathUtils.TransformDescendants(localRoot, remoteRoot, remote));
            Assert.Throws<Exception>(() => PathUtils.TransformDescendants(localRoot, remoteRoot, remoteRoot.GetParent().Combine("x")));
        }

        [Fact]
        public void BackupDiffs_SplitIntoPackagesOfOneActionKindEach()
        {
            var diffs = new BackupDiffs("/data", new BackupDiffs.ActionDiffs
            {
                Add = new List<string> { "a", "b", "c" },
                Update = new List<string>(),
                Delete = new List<string> { "dir", "dir/f" }
            }, true);

            var packages = diffs.GetDiffsPackages(2);

            Assert.Equal(3, packages.Count);
            Assert.Equal(new[] { "a", "b" }, packages[0].Actions.Add);
            Assert.Equal(new[] { "c" }, packages[1].Actions.Add);
            Assert.Equal(new[] { "dir/f", "dir" }, packages[2].Actions.Delete);
            Assert.All(packages, p => Assert.Equal(p.Actions.Add.Count + p.Actions.Update.Count + p.Actions.Delete.Count, p.GetDiffsSize()));
        }
    }
}
