// VIP effects read by module id (VIPModuleEnum): the PVP strength bonus and the military-rank bonus.
namespace MelvaLio.Model
{
    public enum VIPEffectTypeEnum
    {
        /// <summary>
        /// These explicit values must equal the matching VIPModuleEnum ids used for the lookup.
        /// </summary>
        PvPShiLiJiaCheng = 8,
        PvPJunXianJiaCheng = 9,
    }
}
