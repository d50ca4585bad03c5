using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class SpawnPoint : MonoBehaviour
{
	public int mask { get; set; }
	public Transform playerStartingPosition { get; set; }
	public Vector3 position { get; set; }
	public Vector3[] GetRandomPoints(int count) { throw new NotImplementedException(); }
}
