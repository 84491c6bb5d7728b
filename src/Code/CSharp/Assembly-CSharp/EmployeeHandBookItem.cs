/*
 * Fills one handbook entry for an employee. Init looks the employee up by id and sets the icon,
 * weapon-type sprite, name, owned or not-owned marker, unit-type label and quality colour,
 * skipping any UI reference left unassigned. The looked-up model is kept in employeeMode.
 * SetEmployeeActive uses it to filter entries by weapon type, and OnClick_GotoEmployeeMore uses it
 * to pass the id to the info page, so Init must run before either.
 */
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Model;

public class EmployeeHandBookItem : MonoBehaviour {

	[System.Serializable]
	public class UIHandBookItem
	{
		public Image Image_PlayerIcon;
		public Image Image_IsHave ;
		public Text Text_Name;
		public Image Image_Type;
		public Slider StarLevel;
        public Text NoHave;
		public Text TextType;
		public Image Qulity;
	}

	public UIHandBookItem uiHandBookItem;

	public EmployeePropModel employeeMode;
	/// <summary>
	/// 初始化每一个图鉴
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void Init(int id)
	{
		// If no model is found, nothing is drawn and employeeMode is left null.
		employeeMode = EmployeePropBll.Instance.GetEmployeePropModel(id);
		if (null != employeeMode) {
			if(uiHandBookItem.Image_PlayerIcon){
                // The icon sprite name is the model's Image plus the suffix _M.
                uiHandBookItem.Image_PlayerIcon.sprite = UICommonUtils.LoadSprite(employeeMode.Image + "_M");
			}
			if(uiHandBookItem.Image_Type){
				uiHandBookItem.Image_Type.sprite = UICommonUtils.LoadSprite(SwichWeaponType());
			}
			if(uiHandBookItem.Text_Name){
				uiHandBookItem.Text_Name.text = employeeMode.EmployeeName;
			}
			if(uiHandBookItem.Image_IsHave)
            {
                // The owned and not-owned markers are shown opposite each other. The not-owned
                // text is set only when it is displayed.
                if (PlayerEmployeeBll.PlayerHaveEmpoyee(employeeMode.EmployeeId))
                {
                    uiHandBookItem.Image_IsHave.gameObject.SetActive(true);
                    if (uiHandBookItem.NoHave)
                    {
                        uiHandBookItem.NoHave.gameObject.SetActive(false);
                    }
                }
                else
                {
                    uiHandBookItem.Image_IsHave.gameObject.SetActive(false);
                    if (uiHandBookItem.NoHave)
                    {
                        uiHandBookItem.NoHave.gameObject.SetActive(true);
                        uiHandBookItem.NoHave.text = "未拥有";
                    }
                }
			}
			string Temp = string.Empty;
			// Maps the weapon type to a unit-type label. Any type outside the four listed gets the
			// unknown-unit text.
			switch(employeeMode.WeaponType)
			{
                case WeaponTypeEnum.Rifle :
                    Temp = string.Format("{0}", "突击步兵");
					break;
                case WeaponTypeEnum.SniperRifle:
                    Temp = string.Format("{0}", "狙击兵");
					break;
                case WeaponTypeEnum.ShotGun:
                    Temp = string.Format("{0}", "霰弹兵");
					break;
                case WeaponTypeEnum.MachineGun:
                    Temp = string.Format("{0}", "机关兵");
					break;
				default :
					Temp = string.Format("{0}", "未知兵种");
					break;
			}
			if(uiHandBookItem.TextType){
				uiHandBookItem.TextType.text = Temp;
			}
			if (uiHandBookItem.Qulity) {
                // The quality colour follows the star level limit, cast to int for
                // GetColorByStarNum.
                uiHandBookItem.Qulity.color = UICommonUtils.GetColorByStarNum((int)employeeMode.StarLevelLimit);
			}
		}
	}


	//设置图鉴类别
	public bool SetEmployeeActive(int type)
	{
		// Type 0 shows every entry. Any other value is compared with the integer value of the
		// weapon type. The return value tells the caller whether this entry is visible after
		// filtering.
		if (type == 0) 
		{
			gameObject.SetActive(true);
            return true;
		}
		else 
		{
            if ((int)employeeMode.WeaponType == type)
			{
				gameObject.SetActive(true);
                return true;
			}
			else
			{
				gameObject.SetActive(false);
                return false;
			}
		}
	}


	public void OnClick_GotoEmployeeMore()
	{
		// The id is stored in shared page data before the info page opens, so that page can read
		// which employee was chosen.
		UICommonPageData.Instance.chooseEmployeeId = employeeMode.EmployeeId;
		GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
		CommonToolPageManager.Instance.OpenToolPageWithName("EmployeeInfoPage");
	}

	public string SwichWeaponType()
	{
		// Returns the sprite name for the weapon-type icon. Unlisted types give null, which Init
		// passes straight to LoadSprite.
		switch (employeeMode.WeaponType) 
		{
            case WeaponTypeEnum.MachineGun:
				return "WeaponComponent4_6";
            case WeaponTypeEnum.Rifle:
                return "WeaponComponent1_6";
            case WeaponTypeEnum.ShotGun:
                return "WeaponComponent3_6";
            case WeaponTypeEnum.SniperRifle:
                return "WeaponComponent1_3";
			default :
				return null;
		}
	}
}
