/*
 * Asset that can be loaded and unloaded on demand and reports whether it is loaded.
 */
namespace JumpKing.JKMemory.ManagedAssets
{
	public interface IManagedAsset
	{
		void Load();
		void Unload();
		bool IsLoaded();
	}
}
