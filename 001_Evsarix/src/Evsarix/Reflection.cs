using System;

namespace Evsarix
{
	public class Reflection
	{
		/// <summary>
		/// Finds a type by its full name in every loaded assembly; null when none has it.
		/// </summary>
		public static Type getType (string typeName)
		{
			if (string.IsNullOrEmpty (typeName)) {
				return null;
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type type = assembly.GetType (typeName);
				if (type != null) {
					return type;
				}
			}
			return null;
		}
	}
}
