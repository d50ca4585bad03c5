using System;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public class Texture2D : Object { }
}

namespace UnityEngine.Rendering
{
	internal class RenderingNamespace { }
}
