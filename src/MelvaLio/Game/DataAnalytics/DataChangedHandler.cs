namespace MelvaLio.Game.DataAnalytics
{
	/// <summary>
	/// 数据改变时触发，将说明数据当前值，以及当前改变原因
	/// </summary>
	public delegate void DataChangedHandler(object oldData, DataMonitor nowData, string reson);
}
