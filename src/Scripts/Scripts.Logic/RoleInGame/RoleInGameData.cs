/*
 * Holds one role's in-game identity and base values (local flag, player ID, stance, blood, Defent,
 * Skill and nickname), all set through one constructor.
 */
using System;

using Object = System.Object;

public struct RoleInGameData
{
	public bool IsLocal;

	public Int32 PlayerID;

	public Int32 Stance;

	public Int32 Blood;

	public Int32 Defent;

	public Single Skill;

	public String NickName;

	public RoleInGameData(bool islocal, Int32 playerid, Int32 stance, Int32 blood, Int32 defent, Single skill, String nickname)
	{
		this.IsLocal = islocal;
		this.PlayerID = playerid;
		this.Stance = stance;
		this.Blood = blood;
		this.Defent = defent;
		this.Skill = skill;
		this.NickName = nickname;
	}
}
