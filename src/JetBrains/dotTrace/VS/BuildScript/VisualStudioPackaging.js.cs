/*
 * Build step that adds packaging metadata for the Visual Studio subplatform of dotTrace. When the
 * sources contain that subplatform, it yields one component marked as complementing dotTrace and
 * targeting every supported VS host. Otherwise it yields nothing.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.PackageSpecification;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;

namespace JetBrains.dotTrace.VS.BuildScript
{
	public static class VisualStudioPackageSpecification
	{
		/// <summary>
		/// Relative path naming the subplatform, used both for the presence check and for the
		/// yielded component.
		/// </summary>
		private static readonly SubplatformName SubplatformName = new SubplatformName(RelativePath.Parse(@"dotTrace\Ide\VisualStudio"));

		[BuildStep]
		public static IEnumerable<SubplatformComponentForPackagingFast> GetArtifacts([NotNull] AllAssembliesOnSources allassSrc)
		{
			if (!allassSrc.Has(SubplatformName))
				yield break;

			yield return new SubplatformComponentForPackagingFast(SubplatformName, new JetPackageMetadata
			{
				Spec = new JetSubplatformSpec
				{
					ComplementedProductName = "dotTrace",
					VsHosts = GlobalDefines.AllSupportedVsHosts
				}
			});
		}
	}
}
