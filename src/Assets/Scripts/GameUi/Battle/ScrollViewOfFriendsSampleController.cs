/*
 * Builds the friend scroll list. Each call clears the old rows and clones FriendsSample a random 5
 * to 24 times under MyGrid. Every row is filled through SetFriendImage, picks its own layout and
 * title, and the grid height grows to fit. Start sets Instance, which friend rows and
 * TipsController use; ClickId links a row's delete button to DeleteOneInScorllViewList. The S and
 * D keys rebuild the list in two layouts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio;
using MelvaLio.Bll;
using UnityEngine.UI;
using MelvaLio.Model;

/// <summary>
/// 好友列表滚动视图的控制器
/// </summary>
public class ScrollViewOfFriendsSampleController : MonoBehaviour
{
	
	private static ScrollViewOfFriendsSampleController instance;

	public static ScrollViewOfFriendsSampleController Instance 
		{
		get{return instance;}
		}
	public GameObject ControllerOBJ;
	public GameObject FriendsSample;
	public Text TitleText;
	public List<GameObject> FriendsList = new List<GameObject>();
	public GameObject MyGrid;
	public string ClickId ;
	void Start ()
		{
		instance = this;
		GetFriendsImages(ScollViewFirendsType.ChoiceFriendBeforPlay);
		}
	
	/// <summary>
	/// 装载好友的图片和样式
	/// </summary>
	public void GetFriendsImages(ScollViewFirendsType showType)
		{
		
		ControllerOBJ.SetActive(true);
		CloseTable();
		// Random.Range with int arguments excludes the upper bound, so max falls between 5 and 24.
		int max = UnityEngine.Random.Range(5,25);

			// The height starts at one spacing and adds cellSize.y plus spacing.y for each row.
			// With cell 100, spacing 10 and 3 rows it reaches 10 + 3*110 = 340.
			float yAxisY = MyGrid.GetComponent<GridLayoutGroup>().spacing.y;
			//下一个坐标y
			for (int i=0 ;i<max;i++)
				{

				GameObject tempSample= Instantiate(FriendsSample) as GameObject;
				tempSample.transform.parent  =MyGrid.transform;
				tempSample.transform.localScale = Vector3.one;
				// The index serves as the name; DeleteOneInScorllViewList finds rows by comparing
				// this name with ClickId.
				tempSample.name = i+string.Empty;
				string titleText = string.Empty;
				SetFriendImage(tempSample.GetComponent<FriendImagesContoller>(),i);
				tempSample.GetComponent<FriendImagesContoller>().OpenScrollView(showType,out titleText);
				// For a given type every row reports the same title, so the value set by the last
				// row is the one shown.
				TitleText.text = titleText;
				FriendsList.Add(tempSample);
				yAxisY +=  MyGrid.GetComponent<GridLayoutGroup>().cellSize.y+MyGrid.GetComponent<GridLayoutGroup>().spacing.y;
				}
		
			
			MyGrid.GetComponent<RectTransform>().sizeDelta =  new Vector2(0, yAxisY );
		
		}
	void SetFriendImage(FriendImagesContoller imageController,int i)
		{
		imageController.MyImages.DuanLevel = "钻石";
		imageController.MyImages.ChallengeValue = i*102;
		imageController.MyImages.Fire = i*99;
		imageController.MyImages.IsFriend = true;
		imageController.MyImages.Level = i;
		imageController.MyImages.MainWeaponSprite = null;
		imageController.MyImages.Name = "Tester";
		imageController.MyImages.NickName = "Nick";
		imageController.MyImages.PKValue = i*101;
		imageController.MyImages.Power = i*100;
		}
	public void DeleteOneInScorllViewList()
		{
		
		for(int i=0;i<FriendsList.Count;i++)
				{
				if(FriendsList[i].name==ClickId)
					{
					Destroy(FriendsList[i]);
					FriendsList.RemoveAt(i);
					
					RectTransform temRectResult = MyGrid.GetComponent<RectTransform>();
					// The height shrinks by one row's cell plus spacing, the same step used when
					// the list was built.
					temRectResult.sizeDelta = temRectResult.sizeDelta -
					new Vector2(0,MyGrid.GetComponent<GridLayoutGroup>().cellSize.y+MyGrid.GetComponent<GridLayoutGroup>().spacing.y);
					}
				}
		TipsController.Instance.ClosedTipPage();
		}
	//关闭滚动视图
	void CloseTable()
		{
		if(FriendsList.Count>0)
				{
					for(int i=0;i<FriendsList.Count;i++)
							{
							Destroy(FriendsList[i]);
							}
				FriendsList.Clear();
				}
		}
		void Update()
		{
		if(Input.GetKeyDown(KeyCode.S))
				{
				GetFriendsImages(ScollViewFirendsType.FriendPage);
				}
		if(Input.GetKeyDown(KeyCode.D))
				{
				GetFriendsImages(ScollViewFirendsType.ChoiceFriendBeforPlay);
				}

		}
}
