using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public bool isPlaying { get; set; }
		public void Play() { throw new NotImplementedException(); }
		public void Stop() { throw new NotImplementedException(); }
	}
}
