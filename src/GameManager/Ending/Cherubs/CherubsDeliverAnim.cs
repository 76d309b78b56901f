/*
 * Loops the cherubs-deliver sprite frames on the given entity as an ending animation node.
 */
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.Ending.Cherubs
{
    internal class CherubsDeliverAnim : LoopingAnimNode
    {
        /// <summary>
        /// The frames are read from the current sprite set at construction, with 1/30f passed as
        /// frame timing.
        /// </summary>
        public CherubsDeliverAnim(ISpriteEntity p_entity) 
            : base(p_entity, JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver, 1/30f)
        {
        }
    }
}
