// Which hand a weapon is put in, as the server's "handType" value.
public enum HandType
{
    HAND_TYPE_MAIN = 1,
    HAND_TYPE_ASSIST = 2,
}
