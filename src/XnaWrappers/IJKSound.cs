/*
 * Game-side wrapper over a sound: play controls, a loop flag, volume, playback state and length.
 */
using System;

namespace JumpKing.XnaWrappers
{
	public interface IJKSound
	{
		bool IsLooped { get; set; }
		JKSoundState State { get; }
		float Volume { get; set; }
		TimeSpan Duration { get; }

		void Play();
		void Pause();
		void Resume();
		void Stop();
	}
}
