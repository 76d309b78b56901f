/*
 * Asks the save thread to delete the save file and stays Running until the thread has done it.
 */
using BehaviorTree;

namespace JumpKing.SaveThread
{
    class DeleteSaveFile : IBTnode
    {
        protected override void OnNewRun()
        {
            SaveManager.instance.AddTaskDeleteSaveFile();
        }

        protected override BTresult MyRun(TickData p_data)
        {
            if (SaveManager.instance.IsSafe)
            {
                return BTresult.Success;
            }
            return BTresult.Running;
        }
    }
}
