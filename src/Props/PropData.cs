/*
 * Describes one placed prop by type name, position and flip, and turns it into a looping prop
 * using the animation settings for that type.
 */
using Microsoft.Xna.Framework;
using JumpKing.PauseMenu;
using JumpKing.MiscSystems.Achievements;
using JumpKing.Props.Achievements;
using JumpKing.Props.RaymanWall;
using JumpKing.Level;
using JumpKing.Props.RattmanText;
using JumpKing.SaveThread;

namespace JumpKing.Props
{
    public struct PropData
    {
        public string type;
        public Point Position;
        public bool flipped;

        public static void CreateInstance(PropData p_prop, int screen, PropSetting p_setting)
        {
            // fps becomes seconds per frame (fps 10 gives 0.1 s), and the sprites are looked up by
            // the prop's type name.
            _ = new LoopingProp(JKContentManager.Props.PropSprites[p_prop.type], 1f / p_setting.fps, p_prop.Position, screen, p_setting.random_offset, p_prop.flipped, p_setting.frames);
        }
    }
}
