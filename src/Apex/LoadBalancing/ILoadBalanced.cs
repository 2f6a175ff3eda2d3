using System;

namespace Apex.LoadBalancing
{
	/// <summary>
	/// Unity objects can generally be used only from the main thread, so work coming from other
	/// threads is handed over through this.
	/// </summary>
	public interface IMarshaller
	{
		void ExecuteOnMainThread(Action a);
	}

	public interface ILoadBalanced
	{
		/// <summary>
		/// Signal if this object repeats its ExecuteUpdate.
		/// </summary>
		bool repeat { get; }

		/// <summary>
		/// Load balanced execution.
		/// </summary>
		/// <param name="deltaTime">Time since the previous execution</param>
		/// <param name="nextInterval">Seconds until re-execution</param>
		/// <returns>Repeat time</returns>
		float? ExecuteUpdate(float deltaTime, float nextInterval);
	}
}
