/*
 * Timer that advances by the delta passed to Update and can be paused, resumed or cancelled.
 */
namespace TimerCallback
{
	public interface ICallbackTimer
	{
		// Stops
		void Pause();

		// Starts
		void Resume();

		// Removes
		void Cancel();

		// Ticks
		void Update(float p_delta);
	}
}
