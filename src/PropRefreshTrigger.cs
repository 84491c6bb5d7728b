/*
 * A pickup trigger that grants a prop to the local player. It stores a prop type and slot, and
 * when the local player's root object enters, it hands both to GamePropManager and destroys
 * itself.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
public class PropRefreshTrigger : MonoBehaviour {
	private PropType Type;
	private int PropPos;


	public void InitPropData(PropType type, int pos)
	{
		Type = type;
		PropPos = pos;
	}
	
	/// <summary>
	/// PropPos keeps its previous value, 0 if never set.
	/// </summary>
	public void InitPropData(PropType type)
	{
		Type = type;
	}

	
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.root.CompareTag("Player"))
		{
			// Players that are not local pass through without collecting it.
			bool isLocalPlayer = other.transform.root.GetComponent<RoleStatusManager>().RoleData.IsLocal;
			if(isLocalPlayer)
			{
				GamePropManager.Instance.RefreshProp_Get(Type, PropPos);
				GameObject.Destroy(gameObject);
			}
		}
	}
}
