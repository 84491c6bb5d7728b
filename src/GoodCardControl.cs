/*
 * Fills the card from a Parameters bag. A ConsumeModel stored under Consume supplies the name and
 * the icon directly. Otherwise a PlayerEmployeeModel stored under Employee supplies them through
 * its base properties. A bag with neither key leaves the card as it was.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

// One card of an upgrade material (an experience card or a mercenary): its icon and name.
public class GoodCardControl : MonoBehaviour
{
    public Image Image_Icon;
    public Text Text_Name;

    public void InitDate(Parameters param)
    {
        // Consume is checked first, so a bag that holds both keys shows the consumable.
        if (param.ContainsKey("Consume"))
        {
            ConsumeModel consume = param.GetClass("Consume") as ConsumeModel;
            Text_Name.text = consume.Name;
            Image_Icon.sprite = UICommonUtils.LoadSprite(consume.IconName);
        }
        else if (param.ContainsKey("Employee"))
        {
            PlayerEmployeeModel employee = param.GetClass("Employee") as PlayerEmployeeModel;
            Text_Name.text = employee.EmployeeBaseProp.EmployeeName;
            Image_Icon.sprite = UICommonUtils.LoadSprite(employee.EmployeeBaseProp.Image);
        }
    }
}
