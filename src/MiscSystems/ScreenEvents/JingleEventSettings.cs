/*
 * Serializable list of events, each pairing a screen number with a song name.
 */
using System;

namespace JumpKing.MiscSystems.ScreenEvents
{
	[Serializable]
	public struct JingleEventSettings
	{
		[Serializable]
		public struct Event
		{
			public int screen;
			public string song_name;
		}

		public Event[] events;
	}
}
