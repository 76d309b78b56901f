/*
 * Master volume slider: left/right moves it a tenth at a time (applied and saved by the sound
 * preferences).
 */
using System;
using BehaviorTree;
using JumpKing.Controller;
using JumpKing.PlayerPreferences;
using Microsoft.Xna.Framework;

namespace JumpKing.PauseMenu.BT.Actions
{
    class VolumeSlider : IBTnode, IMenuItem
    {
        /// <summary>
        /// Master volume is held from 0 to 1 and maps onto 0 to 10 steps. The slider is also drawn
        /// as this many line segments.
        /// </summary>
        const int STEPS = 10;

        /// <summary>
        /// Rounds master to its nearest step, for example 0.7 to step 7. Left lowers it to 6 and
        /// right raises it to 8. Pressing both cancels out. The clamp keeps the step from 0 to 10,
        /// so left at step 0 stays at 0.
        /// </summary>
        protected override BTresult MyRun(TickData p_data)
        {
            var pad = ControllerManager.instance.MenuController.GetPadState();

            SoundPrefs prefs = SoundPrefsRuntime.instance.GetPrefs();
            int step = (int)Math.Round(prefs.master * STEPS);
            if (pad.left)
            {
                step--;
            }
            if (pad.right)
            {
                step++;
            }
            step = MathHelper.Clamp(step, 0, STEPS);

            // Failure means the volume did not change: nothing was pressed, both were pressed, or
            // the step was already at an end. Success comes only after new prefs are written.
            if (step == (int)Math.Round(prefs.master * STEPS))
            {
                return BTresult.Failure;
            }

            // Stores exact tenths, so step 6 becomes 0.6.
            prefs.master = step / (float)STEPS;
            SoundPrefsRuntime.instance.SetPrefs(prefs);
            return BTresult.Success;
        }

        public void Draw(int x, int y, bool selected)
        {
            Sprite line = JKContentManager.GUI.SliderLine;
            int line_x = x + JKContentManager.GUI.SliderLeft.source.Width;

            JKContentManager.GUI.SliderLeft.Draw(x, y);
            for (int i = 0; i < STEPS; i++)
            {
                line.Draw(line_x + i * line.source.Width, y);
            }
            JKContentManager.GUI.SliderRight.Draw(line_x + STEPS * line.source.Width, y);

            float master = SoundPrefsRuntime.instance.GetPrefs().master;
            // The cursor x uses the raw master value, not the rounded step. With master 0.5 and
            // 8-pixel segments, it sits 40 pixels past the start of the line.
            JKContentManager.GUI.SliderCursor.Draw(line_x + master * STEPS * line.source.Width, y);
        }

        public Point GetSize()
        {
            // Width is the left cap, plus ten segments, plus the right cap. Height is the taller
            // of the line and the cursor; the caps' heights are not counted.
            return new Point(
                JKContentManager.GUI.SliderLeft.source.Width + STEPS * JKContentManager.GUI.SliderLine.source.Width + JKContentManager.GUI.SliderRight.source.Width,
                Math.Max(JKContentManager.GUI.SliderLine.source.Height, JKContentManager.GUI.SliderCursor.source.Height));
        }
    }
}
