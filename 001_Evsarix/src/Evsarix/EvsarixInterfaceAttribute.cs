/*
 * Marks a callback interface with the Android proxy, iOS proxy and Unity handler class names that
 * EvsarixCallbackCenter sends to the bridge when a callback registers.
 */
using System;
namespace Evsarix
{
	[AttributeUsage(AttributeTargets.All)]
	public class EvsarixInterfaceAttribute: Attribute
	{
		public EvsarixInterfaceAttribute()
		{

		}

		public string AndroidProxyClass { get; set; }
		public string IosProxyClass { get; set; }
		public string UnityHandlerClass { get; set; }
	}
}
