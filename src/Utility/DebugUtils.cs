using UnityEngine;

namespace Utility {
	/// <summary>
	/// Debug logging helper.
	/// Provides static Log, LogWarning, and LogError methods.
	/// 
	/// The advantages of using these functions instead of Debug.Log, etc
	/// are -
	/// 1. We can strip out verbose logging in release builds, improving performance in critical areas.
	/// 2. We can add more functionality (such as saving a log file, or console dump),
	/// without touching any code that calls these functions.
	/// </summary>
	internal static class DebugUtils {
		
		/// <summary>
		/// Verbose message; stripped in this build.
		/// </summary>
		/// <param name="s">Message</param>
		public static void Log(string s)
		{		
		}
		
		/// <summary>
		/// Always logs a message to debug console.
		/// Use sparingly - only for things like SDK version logging at startup
		/// </summary>
		public static void LogAlways(string s)
		{		
			// Goes straight to Debug.Log, so it prints even in builds where Log and LogWarning do
			// nothing.
			Debug.Log(s);
		}
		
		/// <summary>
		/// Verbose warning; stripped in this build.
		/// </summary>
		public static void LogWarning(string s)
		{		
		}	
		
		/// <summary>
		/// Logs error to debug console.
		/// </summary>
		public static void LogError(string s)
		{		
			Debug.LogError(s);
		}

		/// <summary>
		/// Not stripped like Log, so exceptions always reach the console with their stack trace.
		/// </summary>
		public static void LogException(System.Exception e)
		{
			Debug.LogException(e);
		}
		
	}
	
}
