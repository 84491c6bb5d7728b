namespace MelvaLio.Game.GVE
{
	/// <summary>
	/// 成员类别
	/// </summary>
	public enum MemberEnumType 
	{
		/// <summary>
		/// 队长
		/// </summary>
		Captain				=	1,
		/// <summary>
		/// 成员
		/// </summary>
		Member 				=	2,
	}
		
}
