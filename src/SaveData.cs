using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class SaveData
{
	public static SaveData instance { get; set; }
	public int GetInt(string key) { throw new NotImplementedException(); }
	public int GetInt(string key, int defaultValue) { throw new NotImplementedException(); }
	public void SetInt(string key, int value) { throw new NotImplementedException(); }
	public float GetFloat(string key) { throw new NotImplementedException(); }
	public float GetFloat(string key, float defaultValue) { throw new NotImplementedException(); }
	public void SetFloat(string key, float value) { throw new NotImplementedException(); }
	public string GetString(string key) { throw new NotImplementedException(); }
	public string GetString(string key, string defaultValue) { throw new NotImplementedException(); }
	public void SetString(string key, string value) { throw new NotImplementedException(); }
	public Dictionary<string, T> GetDictionary<T>(string key) { throw new NotImplementedException(); }
	public void SetDictionary<T>(string key, Dictionary<string, T> value) { throw new NotImplementedException(); }
	public bool HasKey(string key) { throw new NotImplementedException(); }
	public void Delete(string key) { throw new NotImplementedException(); }
}
