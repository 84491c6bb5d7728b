/*
 * Declares PVC play modes and runtime statuses, both starting at zero, so defaults read NORMAL and
 * IDLE.
 */
using MelvaLio.Game.PVE;
namespace MelvaLio.Game.PVC
{
	public enum PVC_PLAY_MODE
	{
		NORMAL = 0,
		PROP,
		EVIL_ROSE,
		ZOMBIE
	}
	public enum PVC_RUNTIME_STATUS
	{
		IDLE,
		BATTLE_MAP,
		BATTLE_PREPARE,
		CHOOSE_FRIEND,
		BATTLE,
		BATTLE_RESULT
	}
}
