/*
 * When this snapshot component is created, its constructor fires the evaluation tracker's used
 * signal once for the VS licensed entity.
 */
using JetBrains.Application.License2.Evaluation;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.dotTrace.VS.Zones;

namespace JetBrains.dotTrace.VS.Product.SnapshotComponents.TimelineSnapshot
{
	[SnapshotComponent]
	public class TimelineEvaluationComponent
	{
	    public TimelineEvaluationComponent(EvaluationTracker evaluationTracker, VsLicensedEntity licenceEntity)
	    {
	        evaluationTracker.EntityUsedSignal.Fire(licenceEntity);
	    }
	}
}
