/*
 * Serializable text prop for one screen: its hitbox and hitbox center, the font, the text anchor
 * and bubble format, and the quote shown.
 */
using System;
using Microsoft.Xna.Framework;
using JumpKing.MiscEntities.OldMan;

namespace JumpKing.Props.RattmanText
{
	[Serializable]
	public struct RattmanSettings
	{
		public int screen;

		public Vector2 hitbox_center;
		public Rectangle hitbox;

		public OldManFont font;

		public Point text_anchor;
		public SpeechBubbleFormat bubble_format;

		public OldManQuote text;
	}
}
