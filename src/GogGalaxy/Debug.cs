/*
 * Offers logging and assertion calls whose bodies are empty, so every call returns without any
 * effect.
 */

namespace JumpKing.GogGalaxy
{ 
  static class Debug
  {
    public static void Log(string p_str)
    {
    }

    public static void Assert(bool p_value)
    {
    }
    
    public static void LogWarning(string p_str)
    {
    }
  }
}
