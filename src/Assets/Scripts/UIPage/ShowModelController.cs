/*
 * Creates and destroys the 3D figures shown with the UI: one person, one weapon, one mecha and one
 * cannon at a time, each placed at the origin of its parent. Every create destroys the object it
 * replaces first, so a slot never holds two objects. Other code reaches it through a static
 * Instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

//界面3D展示：人物、武器、机甲、炮台模型的创建与销毁，模型从Prefabs/3DShow加载
public class ShowModelController : MonoBehaviour
{
    private static ShowModelController instance;
    public static ShowModelController Instance
    {
        get { return instance; }
    }

    public Transform Model_parent;                              //人物模型挂点
    public Transform Mecha_parent;                              //机甲、炮台模型挂点
    public List<GameObject> ColliderSides = new List<GameObject>();   //各界面的模型点击区域

    public GameObject CurrentPeopleObj;
    public GameObject CurrentWeaponObj;
    public GameObject CurrentMechaObj;
    public GameObject CurrentCannonObj;
    public Animator GetMechaAnimator;

    public Animator GetAnimation
    {
        // Looks the Animator up on every read, and gives null when there is no person.
        get { return CurrentPeopleObj ? CurrentPeopleObj.GetComponent<Animator>() : null; }
    }

    void Awake()
    {
        instance = this;
    }

    public void Creat3DShow(string path)
    {
        // The weapon is destroyed along with the person, so a weapon must be added again with
        // Creat3DWeaponWithPeople after each new figure.
        Destroy3DObj(CurrentWeaponObj);
        Destroy3DObj(CurrentPeopleObj);
        CurrentPeopleObj = Creat3DObj(path, Model_parent);
    }

    public void Creat3DWeaponWithPeople(string path, Transform handPos)
    {
        Destroy3DObj(CurrentWeaponObj);
        CurrentWeaponObj = Creat3DObj(path, handPos);
    }

    public void Creat3DShowMecha(string path)
    {
        Destroy3DObj(CurrentMechaObj);
        CurrentMechaObj = Creat3DObj(path, Mecha_parent);
        // The mecha's Animator is cached when the mecha is created, and is null if the load
        // failed.
        GetMechaAnimator = CurrentMechaObj ? CurrentMechaObj.GetComponent<Animator>() : null;
    }

    public void Creat3DShowCannon(string path)
    {
        Destroy3DObj(CurrentCannonObj);
        CurrentCannonObj = Creat3DObj(path, Mecha_parent);
    }

    //只打开第side个界面的模型点击区域
    public void SeleteColliderSide(int side)
    {
        // An index outside the list, such as -1, hides every area.
        for (int i = 0; i < ColliderSides.Count; i++)
        {
            ColliderSides[i].SetActive(i == side);
        }
    }

    public void OpenAllModel()
    {
        Model_parent.gameObject.SetActive(true);
    }

    public void MainUI_PlayerModelShow()
    {
        Model_parent.gameObject.SetActive(true);
        if (Mecha_parent)
        {
            Mecha_parent.gameObject.SetActive(false);
        }
    }

    public void DestroyAllModel()
    {
        // The fields are not cleared, but Unity treats destroyed objects as false, so later calls
        // skip them. Destroy takes effect at the end of the frame.
        Destroy3DObj(CurrentWeaponObj);
        Destroy3DObj(CurrentPeopleObj);
        Destroy3DObj(CurrentMechaObj);
        Destroy3DObj(CurrentCannonObj);
    }

    private GameObject Creat3DObj(string path, Transform parent)
    {
        // Returns null when the prefab is missing or no parent is set; the caller's old object is
        // already gone, so the slot ends up empty. The clone keeps the prefab's local rotation and
        // scale, and only its position is zeroed.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/3DShow/" + path);
        if (prefab == null || parent == null)
        {
            return null;
        }
        GameObject obj = Instantiate(prefab) as GameObject;
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }

    private void Destroy3DObj(GameObject obj)
    {
        if (obj)
        {
            Destroy(obj);
        }
    }
}
