using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

namespace ExitGames.Client.Photon
{
	public class Protocol
	{
		public static byte[] Serialize(object obj) { throw new NotImplementedException(); }
		public static object Deserialize(byte[] serializedData) { throw new NotImplementedException(); }
		public static void Serialize(int value, byte[] target, ref int targetOffset) { throw new NotImplementedException(); }
		public static void Deserialize(out int value, byte[] source, ref int offset) { throw new NotImplementedException(); }
	}
}
