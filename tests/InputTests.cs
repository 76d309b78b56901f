/*
 * Checks the input path from a test keyboard's held keys, through a pad binding, to the pad's
 * state, and the bind actions that load, change and save a binding. They find the pad on an
 * entity's blackboard. HeldKeys uses its own save identifier, so the binding file written here is
 * not the real keyboard's. The test that writes the file deletes it before starting and again at
 * the end. The game fixture is taken but not used.
 */
using BehaviorTree;
using EntityComponent;
using JumpKing.Controller;
using JumpKing.PauseMenu.BT.Actions.BindController;
using JumpKing.SaveThread;
using Microsoft.Xna.Framework.Input;
using System.IO;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class InputTests
    {
        public InputTests(GameFixture p_fixture)
        {
        }

        [Fact]
        public void HeldKeysMapThroughTheBindingToPadState()
        {
            // Space is held from the first update on.
            var keys = new HeldKeys("input_tests_keyboard") { held = new[] { (int)Keys.Space } };
            var pad = new PadInstance(keys);

            pad.Update();
            PadState state = pad.GetState();
            // Under the default binding, Space sets both jump and confirm and no other button.
            Assert.True(state.jump && state.confirm);
            Assert.False(state.up || state.left || state.right || state.cancel || state.pause);
            // On the first update the button has just gone down, so it also counts as pressed.
            Assert.True(pad.GetPressed().jump);

            pad.Update();
            Assert.True(pad.GetState().jump);
            // Still held on the second update: the state keeps jump, but pressed holds only on the
            // frame the key goes down.
            Assert.False(pad.GetPressed().jump);
        }

        [Fact]
        public void ReboundKeyIsUsedAtOnceSavedAndReloaded()
        {
            var keys = new HeldKeys("input_tests_keyboard");
            var pad = new PadInstance(keys);
            string file = "Content/" + SaveLube.CONTROLLER_BIND_FOLDER + "/" + keys.GetSaveIdentifier() + ".xml";
            // Removed so that LoadBind finds no saved file.
            File.Delete(file);

            var holder = new Entity();
            var board = new BlackBoardComp();
            holder.AddComponents(board);
            // The bind actions read the pad from this blackboard key.
            board.Set(PollButton.BBKEY_PAD, pad);

            // No saved file: Load gives the defaults.
            pad.SetBind(new PadBinding());
            // An empty binding is set first, so matching the defaults proves that LoadBind
            // replaced it.
            new LoadBind(holder).Run(new TickData(0, 0));
            Assert.True(pad.GetBind().IsSame(keys.GetDefaultBind()));

            // Bind W as primary jump: the pad uses it at once, the old binding object is left alone.
            PadBinding before = pad.GetBind();
            // The key to bind is stored where BindButton reads it.
            board.Set(PollButton.BBKEY_POLLED_BUTTON_INDEX, (int)Keys.W);
            Assert.Equal(BTresult.Success, new BindButton(holder, JKpadButtons.Jump, 0).Run(new TickData(0, 0)));
            // The earlier binding object still holds Space, so BindButton put a new binding on the
            // pad instead of changing this one.
            Assert.Equal(new[] { (int)Keys.Space }, before.jump);
            keys.held = new[] { (int)Keys.W };
            pad.Update();
            Assert.True(pad.GetState().jump);
            // W was bound only to jump, so confirm stays off.
            Assert.False(pad.GetState().confirm);

            // Saved to Content/ControllerBinds/<device>.xml and read back from disk as at start-up.
            new SaveBind(holder).Run(new TickData(0, 0));
            // Read straight from disk with the same folder and file name that SaveBind used.
            PadBinding reloaded = SaveHelper.Load<PadBinding>(SaveLube.CONTROLLER_BIND_FOLDER,
                keys.GetSaveIdentifier() + ".xml", out bool exists);
            Assert.True(exists);
            Assert.Equal(new[] { (int)Keys.W }, reloaded.jump);
            Assert.True(reloaded.IsSame(pad.GetBind()));

            // Rebinding a switched-off pad leaves it off.
            PadBinding off = pad.GetBind();
            off.Enabled = false;
            pad.SetBind(off);
            new BindButton(holder, JKpadButtons.Jump, 0).Run(new TickData(0, 0));
            // Binding a button must not turn the disabled pad back on.
            Assert.False(pad.GetBind().Enabled);

            holder.Destroy();
            // Deleted again, so a later run starts without a saved binding.
            File.Delete(file);
        }
    }
}
