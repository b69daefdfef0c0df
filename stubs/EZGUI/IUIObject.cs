// Stands in for EZ GUI's IUIObject: what every control and list item shows of itself.
using UnityEngine;

public interface IUIObject
{
	string name { get; }
	Transform transform { get; }
	GameObject gameObject { get; }
}
