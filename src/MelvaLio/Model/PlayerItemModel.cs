/*
 * Represents one bag entry with count, material type, id, bag and cell, built either from a server
 * object or from a weapon model. An item built from a weapon is count 1 of type Weapon with the
 * weapon's id, and BagId and Cell left at 0.
 */
using System;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    class PlayerItemModel
    {
        public PlayerItemModel(ISFSObject isfsObj)
        {
            // Number defaults to 1 when the server omits it.
            Number = 1;
            if (isfsObj.ContainsKey("number"))
            {
                Number = isfsObj.GetInt("number");
            }
            if (isfsObj.ContainsKey("materialsType"))
            {
                Type = (MaterialsTypeEnum)isfsObj.GetInt("materialsType");
            }
            if (isfsObj.ContainsKey("materialsId"))
            {
                Id = isfsObj.GetLong("materialsId");
            }
            if (isfsObj.ContainsKey("bagId"))
            {
                BagId = isfsObj.GetInt("bagId");
            }
            // A missing cell stays 0, which PlayerBagModel reads as the primary weapon slot.
            if (isfsObj.ContainsKey("cell"))
            {
                Cell = isfsObj.GetInt("cell");
            }
        }

        public PlayerItemModel(PlayerWeaponModel model)
        {
            Number = 1;
            Id = model.PlayerWeaponId;
            Type = MaterialsTypeEnum.Weapon;
        }

        public int Number { get; set; }
        public MaterialsTypeEnum Type { get; set; }
        public long Id { get; set; }
        public int BagId { get; set; }
        public int Cell { get; set; }

        /// <summary>
        /// Looks up the display name of Type through the PrimaryData singleton.
        /// </summary>
        public string GetTypeName()
        {
            return Singleton<PrimaryData>.Instance.GetMaterialsTypeEnumName(Type);
        }
    }
}
