/*
 * Shows a battle tip from SimpleDataConfigBll when the scene-change screen starts; SetLoadScene
 * loads the main game UI before switching the game status to CHANGESCENE.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;


public class ChangeSceneEvent : MonoBehaviour
{
    public Text Text_Tips;

    public void SetLoadScene()
    {
        MainGameControl.Instance.LoadMainGameUI();
        MainGameControl.Instance.ChangeGameStatus(MainGameControl.GameStatus.CHANGESCENE);
    }
    void Start()
    {
        if (Text_Tips)
        {
            Text_Tips.text = MelvaLio.Base.Utils.Singleton<SimpleDataConfigBll>.Instance.GetBattleTips();
        }
    }
}
