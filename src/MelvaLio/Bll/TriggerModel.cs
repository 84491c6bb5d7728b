// A guide's start trigger: once the monitored value reaches its mark and the guide is not done, the guide starts
using MelvaLio.Game.DataAnalytics;

namespace MelvaLio.Bll
{
    public class TriggerModel
    {
        public int GuideId;
        public string DataKey;
        public int Value;
        public bool IsToggle;

        public TriggerModel(int guideId, string dataKey, int value)
        {
            GuideId = guideId;
            DataKey = dataKey;
            Value = value;
        }

        public void Update()
        {
            object data = DataMonitorManager.Instance.Get(DataKey);
            // Recomputed on every call. A non-int value, including null, never triggers; e.g.
            // Value 5 fires at 5 or more.
            IsToggle = !TechDataConfigBll.Instance.GuideIsToggle(GuideId) && data is int && (int)data >= Value;
            if (IsToggle)
            {
                // Recorded on every Update while the guide is still unrecorded, not just the first
                // time.
                DataMonitorManager.Instance.Record("Guide.Start", GuideId);
            }
        }
    }
}
