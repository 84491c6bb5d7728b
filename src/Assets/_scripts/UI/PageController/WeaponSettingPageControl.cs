/*
 * Lets the player equip the focused weapon into one slot of a fixed slot list. Slot 0 is the
 * leader's primary weapon, slot 4 the leader's secondary, and slots 1 to 3 the in-fight employees.
 * Opening the page resets every slot to empty and locked, fills the slots from current equipment,
 * and unlocks the employee slots the player has opened. Clicking a slot records the equip mode in
 * UICommonPageData, checks employee presence and weapon type, and previews the weapon. The equip
 * button then calls the matching replace method and closes the page on success.
 * currentChooseWeaponNumber is -1 when no slot is selected, and both buttons refuse to act in that
 * state.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;


public class WeaponSettingPageControl : BasicPageControl
{
    //武器信息的地方//
    public WeaponBasicInfoItem NowWeapon;
    public WeaponBasicInfoItem ChooseWeapon;

    [Serializable]
    public class GoodWeaponItemCase
    {
        //装备武器的ID//
        public long EquipWeaponId;
        /// <summary>
        /// Weapon previewed in an empty slot after it is clicked; EquipWeaponId is the weapon
        /// actually equipped there, 0 when the slot is empty.
        /// </summary>
        public long WantToEquipWeaponId;

        public GoodWeaponItem Item;
    }

    //存储所有角色的可更改武器栏的地方//
    public List<GoodWeaponItemCase> GoodWeaponItemCaseList = new List<GoodWeaponItemCase>();

    private PlayerWeaponModel WeaponModel;
    private List<PlayerEmployeeModel> AllInFightEmployee;


    /// <summary>
    /// Selected slot index, or -1 for none. During a mercenary equip it is shifted down by one to
    /// index the employee list.
    /// </summary>
    private int currentChooseWeaponNumber = -1;
    private long currentChooseWeaponId;

    //开启界面方法//
    public override void SetPageActive()
    {
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.WeaponSetting;
        InitData();
        base.SetPageActive();
    }

    private void InitData()
    {
        # region 获取数据的地方
        //获取当前装备武器的信息//
        WeaponModel = PlayerWeaponBll.GetPlayerWeaponInfo(UICommonPageData.Instance.OnfocusWeapon_Id);
        //获取所有上阵员工的数据//
        AllInFightEmployee = PlayerEmployeeBll.GetAllInfightCellemployee();
        #endregion

        # region 数据初始化的地方
        //初始化武器信息//
        currentChooseWeaponNumber = -1;

        // Reset pass: every slot starts empty and locked, so slots with no equipment or no longer
        // unlocked do not show old data.
        for (int i = 0; i < GoodWeaponItemCaseList.Count; i++)
        {
            GoodWeaponItemCaseList[i].EquipWeaponId = 0;
            GoodWeaponItemCaseList[i].WantToEquipWeaponId = 0;
            GoodWeaponItemCaseList[i].Item.EmptyData();
            GoodWeaponItemCaseList[i].Item.SetLock(true);
        }

        //获取并配置管理员主武器//
        PlayerWeaponModel temp = PlayerWeaponBll.GetLeaderPrimaryWeapon();

        //如果获取对象不为空的时候，就可以赋值//
        if (temp != null)
        {
            // Indices 0 and 4 are accessed directly, so the list needs at least five entries.
            GoodWeaponItemCaseList[0].EquipWeaponId = temp.PlayerWeaponId;
            GoodWeaponItemCaseList[0].Item.UpdateData(temp);
        }

        //获取并配置管理员副武器//
        PlayerWeaponModel temp2 = PlayerWeaponBll.GetLeaderSecondaryWeapon();

        //如果获取对象不为空的时候，就可以赋值//
        if (temp2 != null)
        {
            GoodWeaponItemCaseList[4].EquipWeaponId = temp2.PlayerWeaponId;
            GoodWeaponItemCaseList[4].Item.UpdateData(temp2);
        }

        //获取并配置所有员工的武器//
        foreach (PlayerEmployeeModel employeeModel in AllInFightEmployee)
        {
            PlayerWeaponModel weaponTemp = PlayerWeaponBll.GetEmployeeUseWeapon(employeeModel.playerEmployeeId);

            //首先获取一下当前厂员工所在的上阵位置//
            PlayerEmployeeModel employeeTemp = PlayerEmployeeBll.GetPlayerEmployeeInfo(employeeModel.playerEmployeeId);

            //如果这两个都不为空，就可以进行赋值辽//
            if (employeeTemp != null && weaponTemp != null)
            {
                //拿到这个员工所对应的数据//
                int cellNumber = employeeTemp.FightCell;
                // FightCell is used directly as the slot index, so an employee in cell 2 fills
                // slot 2.
                GoodWeaponItemCaseList[cellNumber].EquipWeaponId = weaponTemp.PlayerWeaponId;
                GoodWeaponItemCaseList[cellNumber].Item.UpdateData(weaponTemp);
            }
        }

        //根据所需要的位置数字配置武器装备栏目//

        //首先获取当前应该开启的武器口数量//
        int cellCount = PlayerGameDataInfoBll.GetCurrentUnlckEmployeeFightCell();

        //根据当前应该开启的武器装备口进行开启//
        for (int i = 1; i <= cellCount; i++)
        {
            // Unlocks slots 1 through cellCount: with cellCount 2, slots 1 and 2 open and slot 3
            // stays locked.
            GoodWeaponItemCaseList[i].Item.SetLock(false);
        }

        #endregion

        //读取对比的武器ID//
        currentChooseWeaponId = UICommonPageData.Instance.CurrentCompare_WeaponId;
        // Read from the shared compare id and shown in the NowWeapon panel. The compare page later
        // receives it as the chosen weapon.
        NowWeapon.UpdateData(currentChooseWeaponId);
    }

    // ----------------主菜单的一些东西
    //关闭当前界面啦-->在每个按钮总指定辽
    public void OnClick_CloseItself()
    {
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.None;

        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        CommonToolPageManager.Instance.CloseCurrentPage("WeaponSettingPage");


    }


    //切换到对比界面啦//
    public void OnClick_ChangeToComparePage()
    {

        if (currentChooseWeaponNumber == -1)
        {
            CommonToolPageManager.Instance.Current_Tips = "您还没有选择要装备的槽位！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            // The compare page gets this page's compare weapon as the chosen one, and the selected
            // slot's equipped weapon (0 if empty) as the one to compare against.
            UICommonPageData.Instance.CurrentChoose_WeaponId = currentChooseWeaponId;
            UICommonPageData.Instance.CurrentCompare_WeaponId = GoodWeaponItemCaseList[currentChooseWeaponNumber].EquipWeaponId;

            CommonToolPageManager.Instance.OpenToolPageWithName("WeaponComparePage", true);
            OnClick_CloseItself();
        }


    }

    //点击装备武器的时候调用这个方法————用于确定装备哪个武器啦//
    public void OnClick_EquipmentWeaponMode(int number)
    {
        //首先要记录一下这个槽口位置哟--以便后面切换到选择武器界面进行装备的时候可以直接用啊//
        switch (number)
        {
            // Slots 0 and 4 map to the leader's weapons and every other slot to a mercenary;
            // OnClick_EquipChooseWeapon later dispatches on this mode.
            case 0:
                UICommonPageData.Instance.Current_EquipMode = UICommonPageData.EquipMode.Player_Main;
                break;
            case 4:
                UICommonPageData.Instance.Current_EquipMode = UICommonPageData.EquipMode.Player_Second;
                break;
            default:
                UICommonPageData.Instance.Current_EquipMode = UICommonPageData.EquipMode.Merecenary;
                break;
        }

        // Before the selection moves, the previous slot is restored: an occupied one gets
        // SetChangeOnFocus again, and an empty one drops its preview.
        if (currentChooseWeaponNumber != -1)
        {
            if (GoodWeaponItemCaseList[currentChooseWeaponNumber].EquipWeaponId != 0)
            {
                GoodWeaponItemCaseList[currentChooseWeaponNumber].Item.SetChangeOnFocus();
            }
            else
            {
                GoodWeaponItemCaseList[currentChooseWeaponNumber].WantToEquipWeaponId = 0;
                GoodWeaponItemCaseList[currentChooseWeaponNumber].Item.EmptyData();
            }
        }

        currentChooseWeaponNumber = number;

        UICommonPageData.Instance.CurrentCompare_WeaponId = GoodWeaponItemCaseList[currentChooseWeaponNumber].EquipWeaponId;

        //在点击之前首先要进行一次类型的判断//
        switch (currentChooseWeaponNumber)
        {
            // Slots 1 to 3 check the employee at list position slot-1, while slots 0 and 4 skip
            // the check. A failed check has already reset the selection to -1, so the click does
            // nothing more.
            case 1:
                if (!this.CheckWeaponType(0))
                {
                    return;//如果报错的话，就可以直接返回//
                }
                break;
            case 2:
                if (!this.CheckWeaponType(1))
                {
                    return;//如果报错的话，就可以直接返回//
                }
                break;
            case 3:
                if (!this.CheckWeaponType(2))
                {
                    return;//如果报错的话，就可以直接返回//
                }
                break;

        }

        // An occupied slot shows its current weapon in the ChooseWeapon panel; an empty slot
        // previews the focused weapon in place.
        if (GoodWeaponItemCaseList[currentChooseWeaponNumber].EquipWeaponId != 0)
        {
            GoodWeaponItemCaseList[currentChooseWeaponNumber].Item.SetChangeOnFocus();

            ChooseWeapon.UpdateData(GoodWeaponItemCaseList[currentChooseWeaponNumber].EquipWeaponId);
        }
        else
        {
			GoodWeaponItemCaseList[currentChooseWeaponNumber].WantToEquipWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
            GoodWeaponItemCaseList[currentChooseWeaponNumber].Item.UpdateData(UICommonPageData.Instance.OnfocusWeapon_Id);
        }
    }


    //员工装备的时候对于武器的类型判断～//
    public bool CheckWeaponType(int modelIndex)
    {
        //首先要看一下这个位置上有没有员工啊//
        int count = AllInFightEmployee.Count;

        // modelIndex is a position in the in-fight list. With one employee, clicking slot 2 gives
        // index 1, and count 1 <= 1, so the no-mercenary tip is shown.
        if (count <= modelIndex)
        {
            CommonToolPageManager.Instance.Current_Tips = "该槽位还未上阵佣兵";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            currentChooseWeaponNumber = -1;
            return false;
        }
        else
        {
            //获取员工的类型--然后判断这种类型是否等同武器类型啊//
            if (AllInFightEmployee[modelIndex].EmployeeBaseProp.WeaponType != this.WeaponModel.WeaonBaseInfo.WeaponType)
            {
                // Shown when the employee's WeaponType differs from the type of the focused weapon
                // loaded in InitData.
                CommonToolPageManager.Instance.Current_Tips = "佣兵不可装备与其类型不符的武器";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
                currentChooseWeaponNumber = -1;
                return false;
            }
            return true;
        }

    }

    //按键按下的时候调用这个方法进行装备啊//
    public void OnClick_EquipChooseWeapon()
    {
        if (currentChooseWeaponNumber == -1)
        {
            CommonToolPageManager.Instance.Current_Tips = "您还没有选择要装备的槽位！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

        else
        {


            int playerId = PlayerGameDataInfoBll.GetPlayerInfo().CurrentBagId;
            // The shared ids shift: the previous compare id becomes the chosen id, and the slot's
            // equipped weapon becomes the compare id.
            UICommonPageData.Instance.CurrentChoose_WeaponId = UICommonPageData.Instance.CurrentCompare_WeaponId;
            UICommonPageData.Instance.CurrentCompare_WeaponId = GoodWeaponItemCaseList[currentChooseWeaponNumber].EquipWeaponId;

            ResultActionModel theResault = null;
            //呼叫BLL层工具类，与SacredCore进行操作~//
            switch (UICommonPageData.Instance.Current_EquipMode)
            {
                //管理员的装备位置//
                case UICommonPageData.EquipMode.Player_Main:
                    theResault = PlayerWeaponBll.ReplaceLeaderWeapon(UICommonPageData.Instance.OnfocusWeapon_Id, WeaponOnHandTypeEnum.Primary);
                    break;
                case UICommonPageData.EquipMode.Player_Second:
                    theResault = PlayerWeaponBll.ReplaceLeaderWeapon(UICommonPageData.Instance.OnfocusWeapon_Id, WeaponOnHandTypeEnum.Secondary);
                    break;
                case UICommonPageData.EquipMode.Merecenary:
                    // The -= 1 both passes the employee list index and leaves the field one lower,
                    // so slot 1 equips employee 0.
                    theResault = PlayerWeaponBll.ReplaceEmployeeWeapon(AllInFightEmployee[currentChooseWeaponNumber-=1].playerEmployeeId, UICommonPageData.Instance.OnfocusWeapon_Id); break;
            }

            //再进行返回值判定，来判断进行什么提示//
            if (!theResault.IsSuccess)
            {
                CommonToolPageManager.Instance.Current_Tips = theResault.ErrorMsg;
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
                // For a mercenary the shift is undone by adding one back, so the clicked slot gets
                // SetChangeOnFocus before the selection is cleared.
                GoodWeaponItemCaseList[UICommonPageData.Instance.Current_EquipMode == UICommonPageData.EquipMode.Merecenary ? currentChooseWeaponNumber + 1 : currentChooseWeaponNumber].Item.SetChangeOnFocus();
                currentChooseWeaponNumber = -1;
            }
            else
            {
                CommonToolPageManager.Instance.Current_Tips = "武器装备成功!";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

                //这儿需要跳转出去啊～，否则就死循环啦!!
                OnClick_CloseItself();


                if (UICommonPageData.Instance.settingBack != null)
                {
                    UICommonPageData.Instance.settingBack();
                }


            }
        }
    }
}
