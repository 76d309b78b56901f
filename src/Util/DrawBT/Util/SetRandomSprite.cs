using BehaviorTree;

namespace JumpKing.Util.DrawBT.Util
{
    class SetRandomSprite : ISpriteBTnode
    {
        Sprite[] m_sprites;

        public SetRandomSprite(ISpriteEntity p_entity, Sprite[] p_sprites)
            : base(p_entity)
        {
            m_sprites = p_sprites;
        }

        protected override BTresult MyRun(TickData p_data)
        {
            // Random.Next with an exclusive upper bound picks any index from 0 to Length - 1.
            int index = Game1.random.Next(0, m_sprites.Length);
            SpriteEntity.SetSprite(m_sprites[index]);
            return BTresult.Success;
        }
    }
}
