// Kind of an extra material sent with an upgrade request; a material is a consumable (MaterialsTypeEnum.Consumption)
namespace MelvaLio.Model
{
    public enum EMaterialsType
    {
        /// <summary>
        /// The explicit 5 keeps the value fixed whatever members are added.
        /// </summary>
        EMT_Material = 5,
    }
}
