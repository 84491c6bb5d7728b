/*
 * Page that only forwards activation to BasicPageControl and adds nothing else.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class MechaChangePageView : BasicPageControl {

    /// <summary>
	/// 激活
	/// </summary>
	public override void SetPageActive()
	{
		base.SetPageActive();
	}
	

}
