/*
 * Plain data holder pairing an AI status value with a priority and a method name string.
 */
using MelvaLio.Model;

namespace MelvaLio.Model
{
    public class AIStatusModel
    {
        public AIStatusEnum status;
        public int priority;
        public string methodName;
        public AIStatusModel()
        { }
        public AIStatusModel(AIStatusEnum status,int priority,string methodName)
        {
            this.status = status;
            this.priority = priority;
            this.methodName = methodName;
        }
    }
}
