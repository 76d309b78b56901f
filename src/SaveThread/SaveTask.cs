/*
 * Jobs for the save thread: delete the save file or record that the game was completed.
 */
namespace JumpKing.SaveThread
{
	enum SaveTask
	{
		DeleteSaveFile,
		GameCompleted,
	};
}
