/*
 * Lets the player spin a displayed 3D model by dragging across this panel, and plays an animation
 * on a short tap. Pointer down and up arrive through the EventTrigerListener on the same object.
 * While dragging, Update moves the panel to the pointer's x and turns the model about its vertical
 * axis by the change in x; pointer up snaps the panel back. The model is the first child of
 * ShowModelController's model parent, or of the mecha camera icon when IsMechaCamera is set.
 */
using System;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

public class ModelRotateControl : MonoBehaviour {

	GameObject Model;
	GameObject Panel;
	GameObject ModelParent;
	Animator animator;
	//旋转的参数
	public float RotateSpeed;
	EventTrigerListener listener;
	float lastX;
	bool isDrag=false;
	Vector3 truePos;
	Vector3 startPos;
	float timer;
	bool isFirstMove=true;
	//是否是机甲展示拖动功能
	public bool IsMechaCamera;

	int currentAnimationClip = 1;
	int MaxAnimationClip = 5;
	float MaxWaitClickTime = 0.3f;
	float MaxDeltaDistance = 25f;

	void Start () {

		Panel = gameObject;
		listener = GetComponent<EventTrigerListener> ();
		listener.OnUp = new EventTrigerListener.Action (OnPointerUp);
		listener.OnDown = new EventTrigerListener.Action (OnPointerDown);
		// The panel's resting position, which is restored on every pointer up.
		truePos = Panel.transform.localPosition;
		ModelParent = ShowModelController.Instance.Model_parent.gameObject;
		if(ModelParent != null && ModelParent.transform.childCount>0) {
			Model = ModelParent.transform.GetChild (0).gameObject;
		}

		if (IsMechaCamera) {
			if (GameObject.Find ("Mecha_Camera/Image_3DshowIcon")) {
				ModelParent = GameObject.Find ("Mecha_Camera/Image_3DshowIcon");
				Model = ModelParent.transform.GetChild (0).gameObject;
				// In mecha mode, the model found here and its Animator are also stored on
				// ShowModelController.
				ShowModelController.Instance.GetMechaAnimator=Model.GetComponent<Animator>();
				animator = ShowModelController.Instance.GetMechaAnimator;
				ShowModelController.Instance.CurrentMechaObj=Model;
			}
		} else {
			animator = ShowModelController.Instance.GetAnimation;
		}
	}

	// Update is called once per frame
	void Update () {
		if (!ModelParent) {
			return;
		}
		if (!ModelParent.transform) {
			return;
		}
		if(ModelParent.transform.childCount==0){
			return;
		}
		// Model and animator are picked up lazily, so a model spawned after Start is still used.
		if (Model == null) {
			Model = ModelParent.transform.GetChild(0).gameObject;
		}
		if (animator == null) {
			animator = Model.GetComponent<Animator> ();
		}

		if (isDrag && Model!=null) {
			timer+=Time.deltaTime;
			// The first drag frame only records the starting x, so the jump from the resting
			// position to the pointer does not rotate the model.
			if (isFirstMove) {
				Vector3 pos= GetPosition();
				Panel.transform.localPosition=new Vector3 (pos.x, Panel.transform.localPosition.y) ;
				lastX = Panel.transform.localPosition.x;
				isFirstMove = false;
			} else {
				Vector3 pos= GetPosition();
				Panel.transform.localPosition=new Vector3 (pos.x, Panel.transform.localPosition.y) ;
				float delta=Panel.transform.localPosition.x - lastX;
				// Rotation is opposite to the pointer's movement: pointer x moving from 100 to 110
				// with RotateSpeed 0.5 lowers the yaw by 5 degrees.
				RotateModel(-delta);
				lastX = Panel.transform.localPosition.x;
			}
		}
	}

	void RotateModel(float delta)
	{
		Vector3 anges=Model.transform.rotation.eulerAngles+ new Vector3(0,delta * RotateSpeed,0);
		Model.transform.rotation = Quaternion.Euler(anges);
	}

	Vector3 GetPosition()
	{
		Vector3 ret=new Vector3 ();
		// Returns the pointer relative to the screen centre, using the mouse on Windows and macOS
		// and the first touch elsewhere. On a 1920 by 1080 screen, a mouse at (1000, 600) gives
		// (40, 60).
		if (Application.platform == RuntimePlatform.WindowsEditor
			|| Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.OSXPlayer) {
			ret = Input.mousePosition - new Vector3 ((Screen.width / 2), (Screen.height / 2));
			return ret;
		}
		ret= Input.GetTouch (0).position - new Vector2 ((Screen.width / 2), (Screen.height / 2));
		return ret;
	}

	//点击拉起卖萌动作;
	public void OnPointerClick(){
		if (Model == null) {
			return;
		}
		if (!animator) {
			if (IsMechaCamera) {
				animator = ShowModelController.Instance.GetMechaAnimator;
			} else {
				animator = ShowModelController.Instance.GetAnimation;
			}
		}
		if (animator != null) {
			var currentAnimator = animator.GetCurrentAnimatorStateInfo(0);
			// Plays only when the base layer is idle. Random.Range with ints excludes the upper
			// bound, so the clip is Clip_1 to Clip_5.
			if(currentAnimator.nameHash == Animator.StringToHash("Base Layer.Idle")) {
				var anim = UnityEngine.Random.Range(1,6);
				var animationName = string.Format("Base Layer.Clip_{0}",anim);
				animator.Play(animationName);
				currentAnimationClip++;
				if(currentAnimationClip>MaxAnimationClip) {
					currentAnimationClip = 1;
				}
			}
		}
	}

	void OnEnable()
	{
		if(ShowModelController.Instance!=null){
			if (!animator) {
				animator=ShowModelController.Instance.GetAnimation;
			}
		}
		PlayerWeaponModel primaryWeapon = PlayerWeaponBll.GetLeaderPrimaryWeapon();
		if (primaryWeapon != null && animator) {
			var animatorWeapon = primaryWeapon.WeaonBaseInfo.WeaponType;
			// Maps the leader's primary weapon to a pose: Rifle plays Clip_1, ShotGun Clip_2,
			// SniperRifle Clip_3 and MachineGun Clip_4. None and any other type leave the animator
			// alone.
			switch (animatorWeapon) {
			case WeaponTypeEnum.None:
				break;
			case WeaponTypeEnum.Rifle:
				//切换动作
				var animationName = string.Format("Base Layer.Clip_{0}",1);
				animator.Play(animationName);
				break;
			case WeaponTypeEnum.SniperRifle:
				var animationName2 = string.Format("Base Layer.Clip_{0}",3);
				animator.Play(animationName2);
				break;
			case WeaponTypeEnum.ShotGun:
				var animationName3 = string.Format("Base Layer.Clip_{0}",2);
				animator.Play(animationName3);
				break;
			case WeaponTypeEnum.MachineGun:
				var animationName4 = string.Format("Base Layer.Clip_{0}",4);
				animator.Play(animationName4);
				break;
			default:
				break;
			}
		}
	}

	public void OnChangeWeapon()
	{
		OnEnable ();
	}

	public void OnPointerDown(){
		isDrag=true;
		isFirstMove = true;
		startPos = GetPosition();
		timer = 0;
	}
	public void OnPointerUp(){
		// A release counts as a tap only within 0.3 seconds and with a squared movement under 25,
		// that is, less than 5 pixels from the press.
		if (timer < MaxWaitClickTime) {
			if ((GetPosition () - startPos).sqrMagnitude < MaxDeltaDistance) {
				OnPointerClick();
			}
		}
		isDrag=false;
		Panel.transform.localPosition = truePos;
		lastX = 0;
	}
}
