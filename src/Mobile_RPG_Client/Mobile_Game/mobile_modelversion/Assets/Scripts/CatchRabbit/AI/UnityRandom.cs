// A random number source of its own for the AI player's choices.
public class UnityRandom
{
    private System.Random random = new System.Random();

    public int Range(int min, int max)
    {
        return random.Next(min, max);
    }
}
