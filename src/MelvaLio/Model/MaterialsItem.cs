/*
 * Holds a material's id, type, count and quality, with constructors for partial values and a copy
 * constructor; only the count can be changed after construction.
 */
using MelvaLio.Commom;

namespace MelvaLio.Model
{
    public class MaterialsItem
    {
        public MaterialsItem()
        {
        }

        /// <summary>
        /// Quality stays 0 with this overload.
        /// </summary>
        public MaterialsItem(int id, int type, int num)
        {
            MaterialsId = id;
            // The int is cast without a range check, so a number outside the enum becomes an
            // unnamed enum value.
            MaterialsType = (MaterialsTypeEnum)type;
            MaterialsNum = num;
        }

        public MaterialsItem(int id, int type, int num, int quality)
        {
            MaterialsId = id;
            MaterialsType = (MaterialsTypeEnum)type;
            MaterialsNum = num;
            Quality = quality;
        }

        /// <summary>
        /// item must not be null. Changing MaterialsNum on the copy leaves the source unchanged.
        /// </summary>
        public MaterialsItem(MaterialsItem item)
        {
            MaterialsId = item.MaterialsId;
            MaterialsType = item.MaterialsType;
            MaterialsNum = item.MaterialsNum;
            Quality = item.Quality;
        }

        public int MaterialsId { get; private set; }

        public MaterialsTypeEnum MaterialsType { get; private set; }

        public int MaterialsNum { get; set; }

        public int Quality { get; private set; }
    }
}
