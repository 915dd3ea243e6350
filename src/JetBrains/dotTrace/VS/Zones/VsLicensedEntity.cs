/*
 * Registers at environment level a dotTrace licensed entity for the VS integration that reports a
 * single fixed signature string and a non-commercial evaluation usage mode.
 */
using System.Collections.Generic;
using JetBrains.Application.Environment;
using JetBrains.Application.License2;
using JetBrains.DotTrace.DataStructures;

namespace JetBrains.dotTrace.VS.Zones {
    [EnvironmentComponent]
    public class VsLicensedEntity : DotTraceLicensedEntity{
        public VsLicensedEntity(ApplicationPackages apppkgs) : base(apppkgs) { }

        public override IEnumerable<string> Signatures {
            get {return new[] {"LICENSE_SIGNATURE_PLACEHOLDER"};}
        }

        public override EvaluationUsageMode Mode {
            get{ return EvaluationUsageMode.NonCommercial;}
        }
    }
}
