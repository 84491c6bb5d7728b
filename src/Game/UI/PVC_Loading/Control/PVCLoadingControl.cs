/*
 * Fills the loading page each time it becomes active, setting a background sprite, a companion
 * sprite and a battle tip, then starting the companion image's animation. Sprites come from
 * Resources, first through a prefab's SpriteRenderer, then as a plain sprite asset.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class PVCLoadingControl : BasicPageControl
{
    public PVCLoadingControl.UIGameLoading uiGameLoading;
    public override void SetPageActive()
    {
        base.SetPageActive();
        // InitData runs first, so the companion image already has its sprite when InitEffect
        // starts its animation.
        this.InitData();
        this.InitEffect();
    }
    private void InitData()
    {
        string path = "Sprite/BackGround/CT/LoadingPVECT";
        UnityEngine.Sprite sprite = LoadPrefabSprite(path);
        if (sprite == null)
        {
            // The path changes along with the sprite, so the "_R" lookup below follows the
            // fallback background.
            path = "Sprite/BackGround/1/LoadingPVE1";
            sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>(path);
        }
        this.uiGameLoading.LoadingBG.sprite = sprite;
        // Loaded only through a prefab; if that fails, the image gets a null sprite.
        this.uiGameLoading.LoadingBGR.sprite = LoadPrefabSprite(path + "_R");
        this.uiGameLoading.Text_WaitToGame.text = Singleton<SimpleDataConfigBll>.Instance.GetBattleTips();
    }
    /// <summary>
    /// Returns null when the prefab is missing or has no SpriteRenderer, which lets the caller fall
    /// back to another source.
    /// </summary>
    private static UnityEngine.Sprite LoadPrefabSprite(string path)
    {
        UnityEngine.GameObject prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>(path);
        UnityEngine.SpriteRenderer renderer = prefab != null ? prefab.GetComponent<UnityEngine.SpriteRenderer>() : null;
        return renderer != null ? renderer.sprite : null;
    }
    private void InitEffect()
    {
        // Does nothing if the image reference is unset or destroyed, or if it has no
        // UICommonAnimation.
        if (this.uiGameLoading.LoadingBGR)
        {
            UICommonAnimation component = this.uiGameLoading.LoadingBGR.GetComponent<UICommonAnimation>();
            if (component == null)
            {
                return;
            }
            component.PlayForward();
        }
    }
    [System.Serializable]
    public class UIGameLoading
    {
        public UnityEngine.UI.Text Text_LoadingRate;
        public UnityEngine.UI.Slider Slider_LoadingRate;
        public UnityEngine.UI.Text Text_WaitToGame;
        public UnityEngine.UI.Image LoadingBG;
        public UnityEngine.UI.Image LoadingBGR;
    }
}
