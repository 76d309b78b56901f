/*
 * Receives a broadcast message that carries no data.
 */
namespace JumpKing.Util.BroadcastBT
{
	public interface IChildReciever
	{
		void OnRecievedMessage();
	}
}
