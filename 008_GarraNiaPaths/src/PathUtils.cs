using System;
using System.Linq;
using GarraNia.Paths.LocalPaths;

namespace GarraNia.Paths
{
	public static class PathUtils
	{
		public static CymeVelVisualRemotePath TransformDescendants(CymeVelVisualRemotePath remoteRoot, CymeVelLocalPath localRoot, CymeVelLocalPath localDescendant)
		{
			CymeVelVisualRemotePath seed = remoteRoot;
			// Throws when localDescendant is not localRoot or below it. Each step below it becomes
			// one remote element, so an equal path gives remoteRoot back.
			var pathElementsUnderLocalRoot = localDescendant.GetSegmentsBelowAncestor(localRoot);
			return pathElementsUnderLocalRoot.Aggregate(seed, (current, t) => current.Combine(t));
		}

		public static CymeVelLocalPath TransformDescendants(CymeVelLocalPath localRoot, CymeVelVisualRemotePath remoteRoot, CymeVelVisualRemotePath remoteDescendant)
		{
			CymeVelLocalPath seed = localRoot;
			// Elements are compared case sensitively, unlike the remote equality. A descendant
			// shorter than the root throws an index error instead of "Not related".
			for (int i = 0; i < remoteRoot.Elements.Length; ++i)
			{
				if (remoteRoot.Elements[i] != remoteDescendant.Elements[i])
					throw new Exception("Not related");
			}

			for (int i = remoteRoot.Elements.Length; i < remoteDescendant.Elements.Length; ++i)
				seed = seed.Combine(remoteDescendant.Elements[i]);
			return seed;
		}
	}
}
