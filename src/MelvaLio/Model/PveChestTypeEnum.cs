/*
 * Names the three PVE chapter chest grades, valued 1 to 3.
 */
namespace MelvaLio.Model
{
    //PVE章节宝箱类型
    public enum PveChestTypeEnum
    {
        Lower = 1,
        Medium = 2,
        Senior = 3,
    }
}
