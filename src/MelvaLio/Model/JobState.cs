// State of a finished mission, as the mission reward page and the analytics take it.
namespace MelvaLio.Model
{
    /// <summary>
    /// Success is 1, so a default JobState of 0 names no member.
    /// </summary>
    public enum JobState
    {
        Success = 1,
    }
}
