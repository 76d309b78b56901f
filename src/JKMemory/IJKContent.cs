/*
 * Gives each content group its own ContentManager: Load builds it from the game's services and
 * root directory, passes it to the subclass's MyLoad, then marks the group loaded.
 */
using Microsoft.Xna.Framework.Content;

namespace JumpKing.JKMemory
{
    abstract class IJKContent
    {
        private bool _is_loaded = false;
			
        public void Load() 
        {
            this.m_content = new Microsoft.Xna.Framework.Content.ContentManager(Game1.instance.Services);
            this.m_content.RootDirectory = Game1.instance.Content.RootDirectory;
            MyLoad(this.m_content);
            // Set only after MyLoad returns, so an exception in MyLoad leaves IsLoaded false.
            _is_loaded = true;
        }


        abstract protected void MyLoad(ContentManager p_loader);

        /// <summary>
        /// Call only after Load; the manager field is null before Load and after Unload.
        /// </summary>
        public void Unload() { this.m_content.Unload(); this.m_content.Dispose(); this.m_content = null; _is_loaded = false; }
        public bool IsLoaded() { return _is_loaded; }


        private ContentManager m_content = null;
    }
}
