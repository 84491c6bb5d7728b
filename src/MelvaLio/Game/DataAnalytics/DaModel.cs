namespace MelvaLio.Game.DataAnalytics
{
	/// <summary>
	/// Da模型,数据访问管理器.
	/// 为请求的参数和索引类型提供一个储存服务.
	/// </summary>
	public struct DaModel  
	{
		/// <summary>
		/// 操作的类型.
		/// </summary>
		public DALogType type;

		/// <summary>
		/// 操作类型对应的数据ID.
		/// </summary>
		public string data;

		public DaModel(DALogType type)
		{
			this.type = type;
			// Uses string.Empty rather than null; IsEmpty accepts either.
			this.data = string.Empty;
		}

		public DaModel(DALogType type, string data)
		{
			this.type = type;
			this.data = data;
		}

		/// <summary>
		/// 空对象的定义.
		/// </summary>
		public static DaModel Empty = new DaModel(DALogType.UNKNOWN);

		/// <summary>
		/// 是否为空对象.
		/// </summary>
		/// <returns>The empty.</returns>
		public bool IsEmpty()
		{
			// Empty only when both conditions hold. An UNKNOWN type that carries data is not
			// empty.
			return this.type == DALogType.UNKNOWN && string.IsNullOrEmpty(this.data);
		}

	}
}
