// Local constants of the Blls: the material kinds of a cost row (values of MaterialsTypeEnum)
namespace MelvaLio.Bll
{
    public class BllLocalData
    {
        /// <summary>
        /// Numbers must match the material kind values of cost rows.
        /// </summary>
        public enum MaterialType
        {
            Weapon = 1,
            Consume = 5,
        }
    }
}
