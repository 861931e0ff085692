// Stand-in of the scripting runtime's untyped Array (UnityScript.Lang.Array), which can't be had
// here: Add and ToBuiltin, as MathGameController calls them.
namespace UnityScript.Lang
{
	public class Array : System.Collections.ArrayList
	{
		public System.Array ToBuiltin(System.Type type) { return ToArray(type); }
	}
}
