using System;
using System.Collections.Generic;
using System.Reflection;
using Utility;

namespace GMCommandLine
{
	/// <summary>
	/// Marks a method that the GM command line can run by name; it takes the command's words after
	/// the name and returns whether it ran.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class GMMethodAttribute : Attribute
	{
		public string Name;

		public GMMethodAttribute(string name)
		{
			Name = name;
		}
	}

	/// <summary>
	/// Runs commands by name on the objects that registered them.
	/// </summary>
	public class GMTool
	{
		private static GMTool m_Instance = null;
		public static GMTool Instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = new GMTool();
				}
				return m_Instance;
			}
		}

		private Dictionary<string, KeyValuePair<MethodInfo, object>> m_Commands = new Dictionary<string, KeyValuePair<MethodInfo, object>>();

		/// <summary>
		/// A later registration of the same command name replaces the earlier one.
		/// </summary>
		public void RegisterClass(Type type, object instance)
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				GMMethodAttribute attribute = method.GetCustomAttribute<GMMethodAttribute>();
				if (attribute != null)
				{
					m_Commands[attribute.Name] = new KeyValuePair<MethodInfo, object>(method, instance);
				}
			}
		}

		public bool HandleCommand(string line)
		{
			string[] words = line.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || !m_Commands.ContainsKey(words[0]))
			{
				DebugUtils.LogError("Unknown GM command: " + line);
				return false;
			}
			string[] parameters = new string[words.Length - 1];
			Array.Copy(words, 1, parameters, 0, parameters.Length);
			KeyValuePair<MethodInfo, object> command = m_Commands[words[0]];
			return (bool)command.Key.Invoke(command.Value, new object[]{parameters});
		}
	}
}
