/*
 * Tests the entity and behaviour-tree pieces on their own: each test makes a fresh EntityManager
 * and uses no game fixture. Entities created after that manager appear in its Entities list
 * without being added, which the draw-order test asserts. Trees are stepped by manager.Update, or
 * run once through a separate BTmanager.
 */
using BehaviorTree;
using EntityComponent;
using EntityComponent.BT;
using JumpKing.Util.BroadcastBT;
using Xunit;

namespace Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Counts its Update calls, so a test can see whether the component is still running.
        /// </summary>
        class Counter : Component
        {
            public int updates;
            protected override void Update(float p_delta) => updates++;
        }

        /// <summary>
        /// Creates one entity during its first Update, to test entities made while the manager is
        /// updating.
        /// </summary>
        class Spawner : Entity
        {
            public Entity spawned;
            protected override void Update(float p_delta)
            {
                if (spawned == null)
                    spawned = new Entity();
            }
        }

        [Fact]
        public void BareMenuEntityWaitsForItsBroadcastThenDestroysItself()
        {
            // As GameTitleScreen builds it: a bare entity whose tree waits for a message, then dies.
            var manager = new EntityManager();
            var holder = new Entity();
            holder.AddComponents(new BlackBoardComp(), new BehaviorTreeComp(new BTsequencor(
                new RecieverWaitNode("close"), new SuicideNode(holder))));

            manager.Update(0.1f);
            // Two frames pass with no broadcast, so the wait node keeps the sequence running and
            // the entity alive.
            manager.Update(0.1f);
            Assert.True(holder.IsAlive);

            // A separate tree sends "close"; on the next manager update the wait succeeds and the
            // suicide node destroys the holder.
            new BTmanager(new BroadcastNode("close")).Run(0.1f);
            manager.Update(0.1f);
            Assert.False(holder.IsAlive);
            Assert.Null(manager.Find<Entity>());
            // A second Destroy on a dead entity must not throw.
            holder.Destroy();
        }

        [Fact]
        public void BlackboardKeysDriveEvaluatorsAndDisabledComponentsStop()
        {
            var manager = new EntityManager();
            var ent = new Entity();
            var counter = new Counter();
            // Reads "KEY" from ent's blackboard and succeeds only if it holds 2.
            var check = new CheckBBKey<int>(ent, "KEY", 2);
            ent.AddComponents(new BlackBoardComp(), counter, new BehaviorTreeComp(new BTsequencor(
                new SetBBKeyNode<int>(ent, "KEY", 2), new DisableComponent(ent, counter))));

            // Fails before any frame, because the tree has not set the key yet.
            Assert.Equal(BTresult.Failure, new BTmanager(check).Run(0.1f));
            manager.Update(0.1f);
            manager.Update(0.1f);
            Assert.Equal(BTresult.Success, new BTmanager(check).Run(0.1f));
            // The counter is added before the tree, so it runs once in the first frame. The tree
            // disables it in that same frame, so the second frame skips it and the count stays at
            // 1.
            Assert.Equal(1, counter.updates);
        }

        [Fact]
        public void EntitiesMadeOrMovedDuringUpdateAreKeptInDrawOrder()
        {
            var manager = new EntityManager();
            var spawner = new Spawner();
            var other = new Entity();
            manager.Update(0.1f);
            // GoToFront moves the spawner to the end of the list, after the entity it spawned.
            spawner.GoToFront();

            Assert.Equal(new Entity[] { other, spawner.spawned, spawner }, manager.Entities);
            Assert.Equal(new[] { spawner }, manager.FindAll<Spawner>());
            // DestroyAll must empty the list and also kill the entities it held.
            manager.DestroyAll();
            Assert.Empty(manager.Entities);
            Assert.False(other.IsAlive);
        }
    }
}
