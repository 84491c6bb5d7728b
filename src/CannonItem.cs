/*
 * Shows one entry in the cannon selection list. Init returns early without touching the UI when no
 * equipped mecha model exists. Otherwise it works out the lock and in-use state, derives the icon
 * and path names from the cannon id, registers its use marker with the page control, sets the lock
 * text and refreshes the UI. Clicking an unused entry requests the change and shows the error if
 * it is rejected. If it is accepted, the entry switches every use marker to itself at once and
 * waits for the ChangeCannonSkin event to rebuild the list.
 */
using UnityEngine;
using MelvaLio.Model;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class CannonItem : MonoBehaviour {

	public Image ImageCannon;
	public Text TextCannonName;
	public GameObject ImageUse;
	private int cannonID;
	private string cannonName;
	private string cannonIcon;
	/// <summary>
	/// Overwritten in Init as "Cannon_" plus the cannon id.
	/// </summary>
	private string pathName = "Cannon_2";
	private bool isUsed;
	public GameObject Lock;
	public Text TextLock;
	private bool isLock;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void Init(MechaCannonBaseDataModel model)
	{
		PlayerMechaModel playerModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);
		if(playerModel == null)
			return;
			// The unlocked tier is (cannonLevel-1)/11; at level 30 that is 29/11 = 2, so id 3 is
			// locked and ids up to 2 are open.
			if (model.cannonId > (MechaSystemManager.Instance.PlayerMechaCannon.cannonLevel - 1) / 11)
			{
				isLock = true;
			}
			else
			{
				isLock = false;
			}
			// Cannon 1 is always unlocked, whatever the level.
			if (model.cannonId == 1)
			{
				isLock = false;
			}
		cannonID = model.cannonId;
		cannonName = model.cannonName;
		isUsed = cannonID == playerModel.cannonId;
		// Id 3 gives "Artillery_03", and id 10 gives "Artillery_010".
		cannonIcon = "Artillery_0" + cannonID;
		pathName = "Cannon_" + model.cannonId;
		// Requires the page control instance and its list to exist; InitCannonList creates the
		// list before it creates any item.
		CannonChangePageControl.Instance.isUseTempList.Add(ImageUse);
		SetTextLock(cannonID);

		InitUi();
	}

	public void InitUi()
	{
		ImageCannon.sprite = UICommonUtils.LoadSprite(cannonIcon);
		TextCannonName.text = cannonName;
		if(isUsed)
		{
			ImageUse.SetActive(true);
		}
		else
		{
			ImageUse.SetActive(false);
		}
		if(isLock)
		{
			Lock.SetActive(true);
		}
		else
		{
			Lock.SetActive(false);

		}
	}

	public void SetTextLock(int index)
	{
		// Ids outside 1–7 leave the lock text unchanged.
		switch (index)
		{
		case 1:
			TextLock.text = "一阶火炮开启";
			break;
		case 2:
			TextLock.text = "二阶火炮开启";
			break;
		case 3:
			TextLock.text = "三阶火炮开启";
			break;
		case 4:
			TextLock.text = "四阶火炮开启";
			break;
		case 5:
			TextLock.text = "五阶火炮开启";
			break;
		case 6:
			TextLock.text = "六阶火炮开启";
			break;
		case 7:
			TextLock.text = "七阶火炮开启";
			break;
		}
	}

	public void OnButtonCannonItemClick()
	{
		if(isUsed)
		{
			CommonToolPageManager.Instance.Current_Tips = "已经使用该火炮";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
			return;
		}

		ResultActionModel res = MechaSystemManager.Instance.RequestChangePlayerCannonId(cannonID);
		// The request result is checked immediately; only an accepted request registers the
		// skin-change handler.
		if(!res.IsSuccess)
		{
			CommonToolPageManager.Instance.Current_Tips = res.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
			return;
		}
		MechaSystemManager.Instance.RegisterHandler(MechaSystemManager.Instance.ChangeCannonSkin,Action);
		// Markers are switched locally before the server event arrives.
		ChangeOtherCannonState();
	}

	public void Action(object o)
	{
		MechaSystemManager.Instance.UnregisterHandler(MechaSystemManager.Instance.ChangeCannonSkin,Action);
		MechaPageController.Instance.UpdataMechaPageData();
		// The rebuild destroys this item's GameObject, along with the others.
		CannonChangePageControl.Instance.InitCannonList();
	}

	public void ChangeOtherCannonState()
	{
		for(int i = 0 ; i < CannonChangePageControl.Instance.isUseTempList.Count ; i++)
		{
			CannonChangePageControl.Instance.isUseTempList[i].SetActive(false);
		}
		ImageUse.SetActive(true);
	}
		
	/// <summary>
	/// Returns only the stage; StarLevel is computed but not returned. Level 22 gives stage 1 (star
	/// 10), level 15 gives stage 1 (star 3), level 5 gives stage 0 (star 5), and level 0 gives
	/// stage -1.
	/// </summary>
	public int CalculateCannonLv(int level)
	{
		int MechaStage;
		int StarLevel;

		// Exact multiples of 11 are the last star of the previous stage, so level 11 gives stage 0
		// with star 10.
		if (level % 11 == 0)
		{
			MechaStage = level / 11 - 1;
			StarLevel = 10;
			if(level == 0)
			{
				StarLevel = 0;
			}
		}
		else
		{
			MechaStage = level / 11;
			StarLevel = (int)((level / 11.0f - MechaStage) * 10);
		}

		if (level < 11)
		{
			StarLevel = level;
		}

		return MechaStage;
	}
}
