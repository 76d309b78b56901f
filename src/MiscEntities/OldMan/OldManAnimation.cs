/*
 * Serializable frame data for an animation, plus a helper that turns it into a behavior-tree
 * sequence. In list order, each frame sets the sprite picked by its index and then pauses for its
 * duration, so sprite_index must be a valid index into the sprite array.
 */
using BehaviorTree;
using JumpKing.Util;
using JumpKing.Util.DrawBT;
using System;

namespace JumpKing.MiscEntities.OldMan
{
    [Serializable]
    public class AnimationFrame
    {
        public int sprite_index;
        public float duration;
    }

    [Serializable]
    public class OldManAnimation
    {
        public AnimationFrame[] frames;
    }

    class OldManAnimationUtil
    {
        public static BTsequencor CreateAnimationSequence(ISpriteEntity p_entity, Sprite[] p_sprites, OldManAnimation p_animation)
        {
            BTsequencor sequence = new BTsequencor();

            foreach (var frame in p_animation.frames)
            {
                sequence.AddChild(new SetSpriteNode(p_entity, p_sprites[frame.sprite_index]));
                sequence.AddChild(new PauseNode(frame.duration));
            }

            return sequence;
        }
    }
}
