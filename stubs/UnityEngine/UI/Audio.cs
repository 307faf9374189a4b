// Stand-in for Unity's AudioSource and AudioClip: no audio device, playing prints "[sound] <clip name>".
using System;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip == null) return;
			isPlaying = true;
			Console.WriteLine("[sound] " + clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("[sound] " + clip.name);
		}

		public void Pause() { isPlaying = false; }

		public void Stop() { isPlaying = false; }
	}
}
