namespace MelvaLio.Game.GVE
{
	/// <summary>
	/// 房间游戏策略枚举
	/// </summary>
	public enum RoomEnumType 
	{
		/// <summary>
		/// 1v1不开启卡牌模式
		/// </summary>
		Room1v1_NoFriend	=	1,
		/// <summary>
		/// 2v2不开启卡牌模式
		/// </summary>
		Room2v2_NoFriend 	=	2,
		/// <summary>
		/// 2v2开启卡牌模式
		/// </summary>
		Room2v2_HasFriend 	=	3,
		/// <summary>
		/// 1v1开启卡牌模式
		/// </summary>
		Room1v1_HasFriend 	=	4,
		/// <summary>
		/// 4v4开启卡牌模式
		/// </summary>
		Room4v4_HasFriend	= 5,
		/// <summary>
		/// 夺塔
		/// </summary>
		RoomGVE				= 101,
	}
}
