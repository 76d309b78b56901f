/*
 * Serializable types for talking characters: fonts, draw layers, quotes, per-screen quote lists,
 * and achievements tied to how many times they are talked to.
 */
using JumpKing.MiscSystems.Achievements;
using System;

namespace JumpKing.MiscEntities.OldMan
{
	[Serializable]
	public enum OldManRenderingLayer
	{
		Foreground,
		Midground,
	};

	[Serializable]
	public enum OldManFont
	{
		Default,
		Gargoyle,
	};

	[Serializable]
	public struct OldmanTalkAchievement
	{
		public AchievementCode code;
		public int talk_times;
	};

	[Serializable]
	public struct OldManQuote
	{
		/// <summary>
		/// The strings in one array together make up a single quote.
		/// </summary>
		public string[] lines;
	};

	[Serializable]
	public enum PersonRenderingLayer
	{
		Default,
		Foreground,
		Midground,
	};

	[Serializable]
	public struct OldManScreen
	{
		public int screen;
		public OldManQuote[] quotes;
	};
}
