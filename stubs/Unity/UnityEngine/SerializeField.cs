// Stand-in for the Unity engine's SerializeField attribute: marks a private field as set in the editor.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
