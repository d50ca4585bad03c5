using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class AudioManager
{
	public static AudioManager instance { get; set; }
	public void play_sfx(string path, Vector3 position, float volume) { throw new NotImplementedException(); }
	public void play_sfx(string path, Vector3 position, float volume, bool flag) { throw new NotImplementedException(); }
	public void play_sfx(AudioClip clip, bool flag) { throw new NotImplementedException(); }
	public void play_bgm(string path) { throw new NotImplementedException(); }
	public void setSFXOn(bool on) { throw new NotImplementedException(); }
	public void setBGMOn(bool on) { throw new NotImplementedException(); }
	public void stopSFX(AudioClip clip) { throw new NotImplementedException(); }
	public void stop_allsfx() { throw new NotImplementedException(); }
}
