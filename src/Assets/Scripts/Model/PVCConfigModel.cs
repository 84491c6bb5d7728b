/*
 * Plain data with no methods; callers read and write both public fields directly.
 */
namespace Assets.Scripts.Model
{
    /// <summary>
    /// PVC大关卡配置:名称与开放等级
    /// </summary>
    public class PVCConfigModel
    {
        public string name;
        public int open_lv;
    }
}
