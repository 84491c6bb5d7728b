using UnityEngine;

/// <summary>
/// InputItem property.
/// </summary>
public class InputItemProperty : MonoBehaviour
{
	/// <summary>
	/// down and up are one-shot flags that readers clear. got stays true until release.
	/// </summary>
	public bool up;
	public bool down;
	public bool got;
	public float axis;
	public string id;
}
