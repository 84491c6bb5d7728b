/*
 * Keeps the player's resource amounts in one static dictionary keyed by resource type. It is
 * filled from the login array and changed locally by add and remove. A type with no entry reads as
 * 0, and adding to such a type creates a zero entry first. The enough-check returns a
 * type-specific localization error code, while RemovePlayerResource only returns false, so callers
 * check first when they need the code.
 */
using System.Collections.Generic;
using MelvaLio.Constant;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家资源（钻石、金币、竞技币、挑战币）业务
    /// </summary>
    public class PlayerResourceBll
    {
        private static Dictionary<ResourceTypeEnum, PlayerResourceModel> playerResourceDic = new Dictionary<ResourceTypeEnum, PlayerResourceModel>();

        public static void InitPlayerResource(ISFSArray arr)
        {
            playerResourceDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerResourceModel model = new PlayerResourceModel(arr.GetSFSObject(i));
                // A later entry of the same type overwrites the earlier one.
                playerResourceDic[model.ResourceType] = model;
            }
        }

        public static int GetPlayerResourceByType(ResourceTypeEnum resourceType)
        {
            if (!playerResourceDic.ContainsKey(resourceType))
            {
                // An absent type reads as 0, so any positive requirement fails the checks that use
                // this method.
                return 0;
            }
            return playerResourceDic[resourceType].ResourceValue;
        }

        public static ResultActionModel CheckPlayerResourceIsEnough(ResourceTypeEnum resourceType, int resourceNum)
        {
            ResultActionModel result = new ResultActionModel();
            if (GetPlayerResourceByType(resourceType) < resourceNum)
            {
                result.IsSuccess = false;
                // The error code depends on the resource type, with a generic code for types not
                // listed in the switch.
                result.ErrorCode = GetNotEnoughErrorCode(resourceType);
                return result;
            }
            result.IsSuccess = true;
            return result;
        }

        public static void AddPlayerResource(ResourceTypeEnum resourceType, int resourceNum)
        {
            if (!playerResourceDic.ContainsKey(resourceType))
            {
                // Builds a zero-valued entry through the same SFS constructor the login data uses,
                // so the amount below is added to 0.
                SFSObject obj = new SFSObject();
                obj.PutInt("resourceId", (int)resourceType);
                obj.PutInt("resourceValue", 0);
                playerResourceDic[resourceType] = new PlayerResourceModel(obj);
            }
            playerResourceDic[resourceType].ResourceValue += resourceNum;
        }

        public static bool RemovePlayerResource(ResourceTypeEnum resourceType, int resourceNum)
        {
            // Checks before subtracting, so a positive removal never takes the amount below zero.
            if (GetPlayerResourceByType(resourceType) < resourceNum)
            {
                return false;
            }
            playerResourceDic[resourceType].ResourceValue -= resourceNum;
            return true;
        }

        private static int GetNotEnoughErrorCode(ResourceTypeEnum resourceType)
        {
            switch (resourceType)
            {
                case ResourceTypeEnum.HardMoney:
                    return LocalizetionKeyConstant.PlayerDiamondNotEnough;
                case ResourceTypeEnum.SoftMoney:
                    return LocalizetionKeyConstant.PlayerSoftMoneyNotEnough;
                case ResourceTypeEnum.PK_Money:
                    return LocalizetionKeyConstant.PlayerPKMoneyNotEnough;
                case ResourceTypeEnum.ChallengeMoney:
                    return LocalizetionKeyConstant.PlayerChallengeMoneyNotEnough;
            }
            // Any type without its own case gets the generic not-enough code.
            return LocalizetionKeyConstant.ResourceNotEnough;
        }
    }
}
