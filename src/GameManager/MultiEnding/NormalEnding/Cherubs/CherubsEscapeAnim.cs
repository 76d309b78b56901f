/*
 * Loops the player's current cherubs-escape sprites on an entity, with the sprite set read when
 * the animation is constructed.
 */
using JumpKing.Util.DrawBT;

namespace JumpKing.GameManager.MultiEnding.NormalEnding.Cherubs
{
    internal class CherubsEscapeAnim : LoopingAnimNode
    {
        public CherubsEscapeAnim(ISpriteEntity p_entity) : base(p_entity, JKContentManager.PlayerSprites._CurrentSprites.CherubsEscape, 1f / 30)
        {
        }
    }
}
