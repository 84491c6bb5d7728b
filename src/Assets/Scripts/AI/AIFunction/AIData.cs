// The kinds of result a wave's special action carries (AIActionResult.Type).
public class AIData
{
    public class ActionContent
    {
        public const int RoutineName = 1;
        public const int TraceGoToPoint = 2;
        public const int Override = 3;
        public const int ChangeAnimatorPlay = 4;
        public const int SpecialFun = 5;
        public const int AddBuff = 6;
    }
}
