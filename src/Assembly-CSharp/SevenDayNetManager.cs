// Notes which seven-day (total login) replies have arrived.
public class SevenDayNetManager
{
    private static SevenDayNetManager instance;

    public bool RecvSucc_LoginList;

    public bool RecvSucc_LoginReward;

    public static SevenDayNetManager Instance()
    {
        if (instance == null)
        {
            instance = new SevenDayNetManager();
        }
        return instance;
    }
}
