// Stands in for the engine's ExecuteInEditMode attribute: lets a script run in the editor; no effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
