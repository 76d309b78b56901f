/*
 * Looping animation over the CherubsDeliver sprite frames for the delivery, advancing one frame
 * every 1/30 time unit.
 */
using JumpKing.Util.DrawBT;
using Microsoft.Xna.Framework.Graphics;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.Cherubs
{
    internal class CherubsDeliverAnim : LoopingAnimNode
    {
        public CherubsDeliverAnim(ISpriteEntity p_entity) : base(p_entity, JKContentManager.PlayerSprites._CurrentSprites.CherubsDeliver, 1f / 30)
        {
        }
    }
}
