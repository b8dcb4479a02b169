// Stand-in for the Unity engine, written for this project: UnityEngine.Assertions.
namespace UnityEngine.Assertions
{
	public class AssertionException : System.Exception { public AssertionException(string message) : base(message) { } }
	public static class Assert
	{
		/// <summary>
		/// Always checks and throws here, whereas Unity compiles Assert calls out without
		/// UNITY_ASSERTIONS.
		/// </summary>
		public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException(message ?? "Assertion failed. Value was False"); }
		public static void IsFalse(bool condition, string message = null) { IsTrue(!condition, message); }
		public static void IsNotNull(object value, string message = null) { IsTrue(value != null, message ?? "Assertion failed. Value was Null"); }
	}
}
