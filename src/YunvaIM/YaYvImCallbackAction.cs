/*
 * Declares callback delegates: one for command results, one generic single-argument.
 */
namespace YunvaIM
{
    public delegate void YvCallBack(CmdChannel type, uint cmdid, uint parser, uint context);
    public delegate void Callback<T>(T arg1); // T 为c#泛型，用来传入变化的参数类型，在类定义时不知道参数具体类型，只有在使用时才知道。
}
