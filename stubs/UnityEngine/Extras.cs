using System;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class Texture2D : Object { }
	public struct Bounds { public Vector3 center { get; set; } }
}

namespace UnityEngine.Rendering
{
	internal class RenderingNamespace { }
}
