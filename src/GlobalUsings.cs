/*
 * The game's IDrawable is its own one-method interface, not MonoGame's; and the broadcast nodes are
 * written as BroadcastBT.X throughout.
 */
global using IDrawable = JumpKing.Util.IDrawable;
global using BroadcastBT = JumpKing.Util.BroadcastBT;
