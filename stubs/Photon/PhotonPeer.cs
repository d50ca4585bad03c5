// Stand-in for Photon's PhotonPeer: the registry of custom types Protocol can (de)serialise.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public delegate byte[] SerializeMethod(object customObject);
	public delegate object DeserializeMethod(byte[] serializedCustomObject);

	public class PhotonPeer
	{
		internal class CustomType
		{
			public Type type;
			public byte code;
			public SerializeMethod serialize;
			public DeserializeMethod deserialize;
		}

		internal static readonly Dictionary<Type, CustomType> byType = new Dictionary<Type, CustomType>();
		internal static readonly Dictionary<byte, CustomType> byCode = new Dictionary<byte, CustomType>();

		// False when the type or the code is already registered.
		public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
		{
			lock (byType)
			{
				if (byType.ContainsKey(customType) || byCode.ContainsKey(code))
					return false;
				CustomType entry = new CustomType { type = customType, code = code, serialize = serializeMethod, deserialize = constructor };
				byType[customType] = entry;
				byCode[code] = entry;
				return true;
			}
		}
	}
}
