/*
 * Steps a battle through creation, initialization and start by calling the player and scene
 * managers that sit under this object. Awake reads the current game mode from the in-game data
 * singleton and finds both managers. SetCreateGame pauses the game, resets the statistics, and
 * then activates player creation and scene initialization. After that, SetInitializeGame and
 * SetGameBegin move the player manager forward. IsGameInitializeOver is true only when the scene
 * and the players both report ready.
 */
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using UnityEngine;

/// <summary>
/// 游戏初始化流程
/// 创建 -> 初始化流程: 创建游戏对象 -> 创建主角/场景 -> 创建怪/AI -> 显示
/// 卸载 -> 销毁游戏对象 -> 销毁主角/怪物/AI/场景
/// </summary>
public class GameInitialize : MonoBehaviour
{
    private GamePlayerManager gamePlayerManager;        // 玩家管理类
    private GameSceneManager gameSceneManager;          // 场景管理类
    private MainGameMode currentGameModeType;                  // 当前游戏模式类型

    /// <summary>
    /// 判断游戏场景和玩家是否都已初始化
    /// </summary>
    public bool IsGameInitializeOver
    {
        get { return gameSceneManager.IsGameSceneReady & gamePlayerManager.IsGamePlayerReady; }
    }

    // 唤醒函数
    private void Awake()
    {
        currentGameModeType = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        // GetComponentInChildren also checks this object itself; a manager that is not found stays
        // null, and the guarded calls below skip it.
        gamePlayerManager = this.transform.GetComponentInChildren<GamePlayerManager>();
        gameSceneManager = this.transform.GetComponentInChildren<GameSceneManager>();
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    private void ResumeAllGameData()
    {
        MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
        MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.ResumeData();
    }

    /// <summary>
    /// 开始创建游戏
    /// </summary>
    public void SetCreateGame()
    {
        this.ResumeAllGameData();
        // A Unity object tests false when it is null or destroyed, so each step runs only for a
        // manager that exists.
        if (gamePlayerManager)
        {
            gamePlayerManager.SetCreateActive();
        }
        if (gameSceneManager)
        {
            gameSceneManager.SetInitializeActive();
        }
    }

    /// <summary>
    /// 更新场景+傭兵（GVE中第九波之后刷新场景）
    /// </summary>
    public void UpdateScene()
    {
        // The scene is initialized first and the mercenaries are placed after it, the same order
        // as creation in SetCreateGame.
        if (gameSceneManager)
        {
            gameSceneManager.SetInitializeActive();
        }
        if (gamePlayerManager)
        {
            gamePlayerManager.UpdateMercenaryPosition();
        }
    }

    /// <summary>
    /// 开始执行初始化
    /// </summary>
    public void SetInitializeGame()
    {
        if (gamePlayerManager)
        {
            gamePlayerManager.SetInitializeActive();
        }
    }

    /// <summary>
    /// 开始游戏对局
    /// </summary>
    public void SetGameBegin()
    {
        // The game is paused again before the player manager starts the match.
        MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
        if (gamePlayerManager)
        {
            gamePlayerManager.SetGameBegin();
        }
    }

    /// <summary>
    /// 清除游戏
    /// </summary>
    public void Clear()
    {
        // Unlike the other steps this has no null check, so it relies on Awake having found the
        // scene manager.
        gameSceneManager.Clear();
    }
}
