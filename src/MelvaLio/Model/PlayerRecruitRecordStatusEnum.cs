// The button state of one day of the recruit special practice, as NewRecruitsItem shows it.
namespace MelvaLio.Model
{
    /// <summary>
    /// Members start at 1, so a field left at its default of 0 matches no member.
    /// </summary>
    public enum PlayerRecruitRecordStatusEnum
    {
        FINISHED = 1,
        CAN_TAKE = 2,
        UNFINISHED = 3,
        OVERDUE = 4,
    }
}
