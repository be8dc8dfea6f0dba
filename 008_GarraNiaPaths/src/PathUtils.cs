/*
 * Maps a path below one root onto the matching place below another root, in either direction
 * between local and remote paths. It appends the descendant's extra elements one at a time with
 * Combine.
 */
using System;
using System.Linq;
using GarraNia.Paths.LocalPaths;

namespace GarraNia.Paths
{
	public static class PathUtils
	{
		public static IBardVisualRemotePath TransformDescendants(IBardVisualRemotePath remoteRoot, IBardLocalPath localRoot, IBardLocalPath localDescendant)
		{
			IBardVisualRemotePath seed = remoteRoot;
			var pathElementsUnderLocalRoot = localDescendant.GetSegmentsBelowAncestor(localRoot);
			return pathElementsUnderLocalRoot.Aggregate(seed, (current, t) => current.Combine(t));
		}

		public static IBardLocalPath TransformDescendants(IBardLocalPath localRoot, IBardVisualRemotePath remoteRoot, IBardVisualRemotePath remoteDescendant)
		{
			IBardLocalPath seed = localRoot;
			for (int i = 0; i < remoteRoot.Elements.Length; ++i)
			{
				// Leading elements are compared with case-sensitive ordinal inequality, unlike the
				// case-insensitive remote Equals.
				if (remoteRoot.Elements[i] != remoteDescendant.Elements[i])
					throw new Exception("Not related");
			}

			for (int i = remoteRoot.Elements.Length; i < remoteDescendant.Elements.Length; ++i)
				seed = seed.Combine(remoteDescendant.Elements[i]);
			return seed;
		}
	}
}
