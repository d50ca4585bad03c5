// Stand-in for Photon's ExitGames.Client.Photon.Protocol: encodes and decodes the values the game
// sends. Each value is a type code byte then its data, big-endian:
//   '*' null | 'i' int (4 bytes) | 'f' float (4 bytes, IEEE) | 's' string (2-byte length, UTF-8)
//   'D' dictionary (key type code, value type code, 2-byte count, then key and value of each entry)
//   'c' registered custom type (its code, 2-byte length, its serialised bytes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	public class Protocol
	{
		const byte NullCode = (byte)'*';
		const byte IntCode = (byte)'i';
		const byte FloatCode = (byte)'f';
		const byte StringCode = (byte)'s';
		const byte DictionaryCode = (byte)'D';
		const byte CustomCode = (byte)'c';

		public static byte[] Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				Write(stream, obj);
				return stream.ToArray();
			}
		}

		// Reads one value; malformed data (bad type code, short buffer, bytes left over) throws.
		public static object Deserialize(byte[] serializedData)
		{
			if (serializedData == null)
				throw new ArgumentNullException("serializedData");
			int offset = 0;
			object value = Read(serializedData, ref offset);
			if (offset != serializedData.Length)
				throw new ArgumentException("Protocol.Deserialize: " + (serializedData.Length - offset) + " bytes left over");
			return value;
		}

		// Writes 4 bytes big-endian at targetOffset and moves it on.
		public static void Serialize(int value, byte[] target, ref int targetOffset)
		{
			if (targetOffset < 0 || targetOffset + 4 > target.Length)
				throw new ArgumentException("Protocol.Serialize: no room for an int at " + targetOffset);
			target[targetOffset++] = (byte)(value >> 24);
			target[targetOffset++] = (byte)(value >> 16);
			target[targetOffset++] = (byte)(value >> 8);
			target[targetOffset++] = (byte)value;
		}

		// Reads 4 bytes big-endian at offset and moves it on.
		public static void Deserialize(out int value, byte[] source, ref int offset)
		{
			Need(source, offset, 4);
			value = source[offset] << 24 | source[offset + 1] << 16 | source[offset + 2] << 8 | source[offset + 3];
			offset += 4;
		}

		static void Write(MemoryStream stream, object obj)
		{
			if (obj == null)
			{
				stream.WriteByte(NullCode);
				return;
			}
			byte code = CodeOf(obj.GetType());
			stream.WriteByte(code);
			switch (code)
			{
				case IntCode:
					WriteInt(stream, (int)obj);
					break;
				case FloatCode:
					WriteInt(stream, BitConverter.SingleToInt32Bits((float)obj));
					break;
				case StringCode:
					WriteBlob(stream, Encoding.UTF8.GetBytes((string)obj));
					break;
				case DictionaryCode:
					Type[] args = obj.GetType().GetGenericArguments();
					IDictionary dictionary = (IDictionary)obj;
					stream.WriteByte(CodeOf(args[0]));
					stream.WriteByte(CodeOf(args[1]));
					WriteShort(stream, dictionary.Count);
					foreach (DictionaryEntry entry in dictionary)
					{
						Write(stream, entry.Key);
						Write(stream, entry.Value);
					}
					break;
				default:
					PhotonPeer.CustomType custom = PhotonPeer.byType[obj.GetType()];
					stream.WriteByte(custom.code);
					WriteBlob(stream, custom.serialize(obj) ?? new byte[0]);
					break;
			}
		}

		static object Read(byte[] data, ref int offset)
		{
			Need(data, offset, 1);
			byte code = data[offset++];
			int value;
			switch (code)
			{
				case NullCode:
					return null;
				case IntCode:
					Deserialize(out value, data, ref offset);
					return value;
				case FloatCode:
					Deserialize(out value, data, ref offset);
					return BitConverter.Int32BitsToSingle(value);
				case StringCode:
					return Encoding.UTF8.GetString(ReadBlob(data, ref offset));
				case DictionaryCode:
					Need(data, offset, 2);
					Type keyType = TypeOf(data[offset++]);
					Type valueType = TypeOf(data[offset++]);
					IDictionary dictionary = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(keyType, valueType));
					int count = ReadShort(data, ref offset);
					for (int i = 0; i < count; i++)
					{
						object key = Read(data, ref offset);
						object entryValue = Read(data, ref offset);
						if (key == null || key.GetType() != keyType || (entryValue != null && entryValue.GetType() != valueType))
							throw new ArgumentException("Protocol.Deserialize: dictionary entry of the wrong type");
						dictionary.Add(key, entryValue);
					}
					return dictionary;
				case CustomCode:
					Need(data, offset, 1);
					PhotonPeer.CustomType custom;
					if (!PhotonPeer.byCode.TryGetValue(data[offset++], out custom))
						throw new ArgumentException("Protocol.Deserialize: unregistered custom type code " + data[offset - 1]);
					return custom.deserialize(ReadBlob(data, ref offset));
				default:
					throw new ArgumentException("Protocol.Deserialize: bad type code " + code);
			}
		}

		/// <summary>
		/// This stub handles only int, float, string, dictionaries with int, float or string keys
		/// and values, and registered custom types, and throws for anything else; Photon's protocol
		/// also takes types such as bool, byte, short, long, double, arrays, Hashtable and
		/// object-typed dictionaries.
		/// </summary>
		static byte CodeOf(Type type)
		{
			if (type == typeof(int)) return IntCode;
			if (type == typeof(float)) return FloatCode;
			if (type == typeof(string)) return StringCode;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				Type[] args = type.GetGenericArguments();
				if (IsSimple(args[0]) && IsSimple(args[1]))
					return DictionaryCode;
			}
			if (PhotonPeer.byType.ContainsKey(type)) return CustomCode;
			throw new ArgumentException("Protocol.Serialize: cannot serialise " + type);
		}

		static bool IsSimple(Type type)
		{
			return type == typeof(int) || type == typeof(float) || type == typeof(string);
		}

		static Type TypeOf(byte code)
		{
			switch (code)
			{
				case IntCode: return typeof(int);
				case FloatCode: return typeof(float);
				case StringCode: return typeof(string);
				default: throw new ArgumentException("Protocol.Deserialize: bad dictionary type code " + code);
			}
		}

		static void Need(byte[] data, int offset, int count)
		{
			if (offset < 0 || offset + count > data.Length)
				throw new ArgumentException("Protocol.Deserialize: buffer too short");
		}

		static void WriteInt(MemoryStream stream, int value)
		{
			byte[] bytes = new byte[4];
			int offset = 0;
			Serialize(value, bytes, ref offset);
			stream.Write(bytes, 0, 4);
		}

		static void WriteShort(MemoryStream stream, int value)
		{
			if (value > short.MaxValue)
				throw new ArgumentException("Protocol.Serialize: " + value + " is over the 2-byte limit");
			stream.WriteByte((byte)(value >> 8));
			stream.WriteByte((byte)value);
		}

		static int ReadShort(byte[] data, ref int offset)
		{
			Need(data, offset, 2);
			int value = data[offset] << 8 | data[offset + 1];
			offset += 2;
			if (value > short.MaxValue)
				throw new ArgumentException("Protocol.Deserialize: bad length " + value);
			return value;
		}

		static void WriteBlob(MemoryStream stream, byte[] bytes)
		{
			WriteShort(stream, bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}

		static byte[] ReadBlob(byte[] data, ref int offset)
		{
			int length = ReadShort(data, ref offset);
			Need(data, offset, length);
			byte[] bytes = new byte[length];
			Array.Copy(data, offset, bytes, 0, length);
			offset += length;
			return bytes;
		}
	}
}
