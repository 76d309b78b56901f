/*
 * Maps a key of any type to the sprite drawn for it.
 */
namespace JumpKing.JKMemory
{
    public interface IKingInterface<T>
    {
        Sprite GetSprite(T p_key);
    }
}
