/*
 * An empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;

internal class NetTest : MonoBehaviour {	
}
