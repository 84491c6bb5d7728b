/*
 * Animates the role-creation scene: it attaches a weapon model to a hand point, cross-fades the
 * character animation, and shakes the page background with sounds and particle bursts. Update
 * drives each shake, moving Image_BG vertically along the Camerashake curve for a set time and
 * then restoring the position saved when the shake began. The public shake methods differ only in
 * duration, sound and particle position.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class CreateRoleWeapon : MonoBehaviour {

    private RectTransform Image_BG;
    public CreateParticleItem ParticleItem;
    public Animator PeopleAnimatior;
    public Button ButtonDown;
    private Transform HandPos;

public Vector2 pos1 = new Vector2(-4.5f , 2.2f);
public Vector2 pos2 = new Vector2(-0.4f, 2.5f);
public Vector2 pos3 = new Vector2(-3.5f, 2.5f);
/// <summary>
/// Particle positions for SetCameraShake4, indexed by its argument; the list starts empty, so it
/// must be filled before that method runs.
/// </summary>
public List<Vector2> pos4 = new List<Vector2>();

    private bool IsActive = false;
    private float PastTimer = 0;
    private float AllTimer;
    private float ShakeRate = 0;
    /// <summary>
    /// Background position saved by setCameraShake and restored when a non-looping shake ends.
    /// </summary>
    private Vector2 OldPosition;
    private bool IsLoop;

    //震屏动画模型
    public AnimationCurve Camerashake = new AnimationCurve
    (
      new Keyframe(0, 0),
      new Keyframe(1, 0)
    );

    // Use this for initialization
    void Start()
    {
        // Image_BG stays null if this path is not found, and every shake needs it.
        GameObject modle = GameObject.Find("35_CreateRolePage/Page/Image_BG");

        if (modle != null)
        {
            Image_BG = modle.GetComponent<RectTransform>();
        }

        if (ButtonDown)
        {
            ButtonDown.onClick.AddListener(() => 
            {
                OnClick_Down(); 
            });
        }
    }

    /// <summary>
    /// Depth-first search for a child named WeaponPoint. A matching child is not searched below,
    /// and if several exist the last one visited wins; HandPos keeps its previous value when none
    /// is found.
    /// </summary>
    void Findjoint2Point(GameObject PeopleModle)
    {
        int count = PeopleModle.transform.childCount;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Transform child = PeopleModle.transform.GetChild(i);
                if (child.name == "WeaponPoint")
                {
                    HandPos = child;
                }
                else
                {
                    Findjoint2Point(child.gameObject);
                }
            }
        }
    }

    public void CreateWeapon(string weaponName)
    {
        Findjoint2Point(gameObject);

        // Loads the named weapon from the Weapons/ path and places it at the found hand point.
        ShowModelController.Instance.Creat3DWeaponWithPeople("Weapons/" + weaponName, HandPos);

    }

    public void SetCameraShake1()
    {
        MusicManager.Instance.PlayAudio("14_1", false, 10, null, 1);
        setCameraShake(0.5f, 15);
        ParticleItem.CreateUIParticle(new Vector3(pos1.x, pos1.y, 0));
    }

    public void SetCameraShake2()
    {
        MusicManager.Instance.PlayAudio("14_1", false, 10, null, 1);
        setCameraShake(0.5f, 15);
        ParticleItem.CreateUIParticle(new Vector3(pos2.x, pos2.y, 0));
    }

    public void SetCameraShake3()
    {
        MusicManager.Instance.PlayAudio("14_1", false, 10, null, 1);
        setCameraShake(0.5f, 15);
        ParticleItem.CreateUIParticle(new Vector3(pos3.x, pos3.y, 0));
    }

    public void SetManCameraShake()
    {
        // Starts a 2.5 s shake at rate 15 and bursts particles at pos4[0], which must exist.
        setCameraShake(2.5f, 15);
        SetCameraShake4(0);
    }

    public void SetCameraShake4(int i)
    {
        MusicManager.Instance.PlayAudio("15_1", false, 10, gameObject, 1);
        ParticleItem.CreateUIParticle(new Vector3(pos4[i].x, pos4[i].y, 0));
    }

    void Update()
    {
        if (!IsActive)
        {
            return;
        }

        UpdateShake();
    }

    void UpdateShake()
    {
        PastTimer += Time.deltaTime;
        if (PastTimer < AllTimer)
        {
            // Lerp from 0 to 1 only clamps the elapsed fraction. For example, 0.25 s into a 0.5 s
            // shake gives 0.5, and a curve value of 0.2 at rate 15 gives p = 3 and a y offset of
            // 30. The default curve is zero at both keys, so it gives no motion unless edited.
            float time = Mathf.Lerp(0, 1, (PastTimer / AllTimer));
            float p = Camerashake.Evaluate(time) * ShakeRate;
            Image_BG.anchoredPosition3D = new Vector2(Image_BG.anchoredPosition3D.x, p * 10);
        }
        else if (!IsLoop)
        {
            IsActive = false;
            Image_BG.anchoredPosition3D = OldPosition;
        }
        else
        {
            // Looping shakes restart the curve instead of ending.
            PastTimer = 0;
        }
    }

    public void setCameraShake(float timer, float rate)
    {
        // A call during an active shake is ignored, so the saved position is not overwritten with
        // a displaced one.
        if (IsActive)
        {
            return;
        }
        AllTimer = timer;
        PastTimer = 0;
        ShakeRate = rate;
        OldPosition = Image_BG.anchoredPosition3D;
        IsActive = true;
    }


    public void OnClick_Down()
    {

        PeopleAnimatior.CrossFade("R_JJ",0.1f);

    }

}
