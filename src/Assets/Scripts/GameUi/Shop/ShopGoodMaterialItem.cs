using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Data;
using MelvaLio;
using UnityEngine.UI;
using MelvaLio.Base.ScriptEvent;
using MelvaLio.Base.ScriptEvent.Event;


public class ShopGoodMaterialItem : ShopGoodBasicItem
{

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
