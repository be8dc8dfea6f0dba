/*
 * Holds a fixed on/off flag for package compression and turns a requested true into false whenever
 * the feature is disabled.
 */
using CoreStructure.FunctionalSubsystems;

namespace AuthServices
{
	public class PackageCompressionFeature : AbstractPackageCompressionFeature
	{
		private readonly bool _isEnabled;

		public PackageCompressionFeature(bool isEnabled)
		{
			_isEnabled = isEnabled;
		}


		public bool EnsureAvaliability(bool valueToEnsure)
		{
			if (valueToEnsure && !IsEnabled)
			{
				return false;
			}

			return valueToEnsure;
		}

		public bool IsEnabled => _isEnabled;
	}
}
