// Stands in for the plug-in namespaces that the SDK controls import without using any of their types: LuaInterface
// (the uLua bridge) and com.util (the SDK plug-in's helpers). Each keeps its name only.
namespace LuaInterface
{
	internal static class Namespace { }
}

namespace com.util
{
	internal static class Namespace { }
}
