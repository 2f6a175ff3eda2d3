/*
 * Interface declaring one parameterless ReevaluateState method for implementers to define.
 */
namespace Apex
{
	public interface ISupportRuntimeStateChange
	{
		void ReevaluateState();
	}
}
