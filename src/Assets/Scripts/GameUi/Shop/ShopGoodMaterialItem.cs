using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio;
using UnityEngine.UI;


/// <summary>
/// Adds nothing to ShopGoodBasicItem. The empty Start and Update are still invoked by Unity.
/// </summary>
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
