/*
 * Loading step of the tutorial, ticked by FirstTeachManager while it is in the Init state. On the
 * first tick it sets teacher mode on easy difficulty, records an empty page name, loads the InGame
 * scene and then waits. Once IsInitReady has been set, it destroys canvasUI, switches the manager
 * to Teach, attaches the FirstTeachPage prefab under the scene's Canvas, and resets itself to
 * InitData for a later run.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Game.DataAnalytics;

public class Init : MonoBehaviour
{
    enum InitState
    {
        InitData,
        InitScene
    }


    InitState state;
    FirstTeachManager teachManager;
    static Init instance;
    GameObject canvasUI;
    GameObject canvas;

    bool isInitReady;
    bool isSnipeTeach;

    public static Init Instance
    {
        get { return instance; }
    }

    public bool IsInitReady
    {
        set { isInitReady = value; }
    }

    public bool IsSnipeTeach
    {
        set { isSnipeTeach = value; }
    }


    void Awake()
    {
        teachManager = this.GetComponent<FirstTeachManager>();
        instance = this;
    }

    public void UpdateInit()
    {
        switch (state)
        {
            case InitState.InitData:
                MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetGameData(MainGameMode.TEACHER, MainGameDifficulty.EASY, 0);
                Singleton<DataMonitorManager>.Instance.Record("UI.PageName", string.Empty);
                Application.LoadLevel("InGame");
                state = InitState.InitScene;
                isSnipeTeach = false;
                break;
            case InitState.InitScene:
                if (isInitReady)
                {
                    Destroy(canvasUI);
                    canvasUI = null;

                    teachManager.SetTeachState(FirstTeachManager.FirstTeachState.Teach);
                    canvas = Instantiate(Resources.Load("Pre_UI/FirstTeachPage")) as GameObject;
                    // A GameObject named Canvas must exist in the loaded scene, or the Find result
                    // has no transform to read.
                    Transform parent = GameObject.Find("Canvas").transform;
                    canvas.transform.SetParent(parent, false);

                    state = InitState.InitData;

                    // The opening tutorial voice line plays only outside the snipe guide.
                    if (!FirstTeachManager.Instance.TriggerSnipeGuide)
                    {
                        MusicManager.Instance.PlayTeachAudio("JX_1");
                    }
                }
                break;
        }
    }
}
