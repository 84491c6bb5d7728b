public class LegionEnum
{
    public enum LegionMemberChangeEnum
    {
        Join = 1,            //加入军团
        Quit = 2,            //退出军团
        AppointAide = 3,     //任命副军团长
        RevokeAide = 4,      //撤销副军团长
        /// <summary>
        /// Unnumbered members continue the sequence: AppointLegionLeader is 5 and
        /// RevokeLegionLeader is 6.
        /// </summary>
        AppointLegionLeader,   //禅让军团长
        RevokeLegionLeader,    //卸任军团长
    }
}
