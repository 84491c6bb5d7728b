/*
 * Computes a PVC level's score and coin reward from the main player's PVE statistics. Refresh
 * reads the level number and the player's combo, kill and headshot counts, derives per-kill combo
 * and level bonuses, then totals NPC and boss score. TotalScore calls Refresh on every read, while
 * Coins and ComboKillSorce return cached values from the last Refresh. The per-kill methods reuse
 * those cached bonuses.
 */
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using UnityEngine;

namespace MelvaLio.Game.PVC
{
	public class PVCLevelReport
	{
		private int KillTotalNumber;
		private int KillBossNumber;
		private int KillCommonNumber;

		public int MaxComboKill;//最大COMBO

		public int HeadShotNumber;//爆头数量

		private long comboAdditionScore = 0;
		private long levelAdditionScore = 0;

		public static long BASIC_SCORE = 1000;
		public static long LEVEL_ADDITION_SCORE = 100;
		public static long HEADSHOT_ADDITION_SCORE = 200;
		public static long COMBO_ADDITION_SCORE = 20;
		public static long BOSS_BASIC_SCORE = 1000;

		private long npcScore = 0;
		private long bossScore = 0;

		private long totalScore = 0;

		public long GetBossKillScore(bool headShot)
		{
			long headShotScore = 0;
			if(headShot)
				headShotScore = HEADSHOT_ADDITION_SCORE * level;
			
			// Float division scales the boss bonus by level/3, then truncates; level 4 gives 1333.
			long level_score = (long)(((float)level/3f)* BOSS_BASIC_SCORE);
			return comboAdditionScore + levelAdditionScore + headShotScore + BASIC_SCORE + level_score;
		}

		public long ComputerNpcScore(bool headshot)
		{
			long score = comboAdditionScore + levelAdditionScore + BASIC_SCORE;
			long headShotScore = 0;
			if (headshot)
			{
				headShotScore = HEADSHOT_ADDITION_SCORE * level;
			}
			return score + headShotScore;
		}

		public void Refresh()
		{
			GetLevelData();
			ComputeSorce();
		}

		public long ComboKillSorce
		{
			get
			{
				return comboAdditionScore;
			}
		}

		public long HeadShotScore
		{
			get
			{
				return HeadShotNumber*HEADSHOT_ADDITION_SCORE*level;
			}
		}

		public long TotalScore
		{
			get
			{
				Refresh();
				totalScore = npcScore + bossScore;
				return totalScore;
			}
		}

		public long Coins
		{
			get
			{
				if (Singleton<PVCManager>.Instance.CurrentLevel.IsBonus)
				{
					// Bonus levels pay triple; integer division floors, so 2500 points gives 75
					// coins rather than 25.
					return 3*(npcScore+bossScore)/100;
				}
				return (npcScore + bossScore) / 100;
			}
		}

		private void ComputeSorce()
		{
			// Each kill earns the full combo bonus from the max combo; level 2, combo 5, 10 kills
			// gives (200+200+1000)*10 = 14000.
			npcScore = KillTotalNumber*(comboAdditionScore + levelAdditionScore + BASIC_SCORE);//kill npc mission score
			npcScore += HeadShotNumber * (HEADSHOT_ADDITION_SCORE * level);//head shot score

			// bossScore is assigned only on the group's last level.
			if (Singleton<PVCManager>.Instance.CurrentLevel.IsGroupLast)
			{
				bossScore = (long) (((float) level/3f)* BOSS_BASIC_SCORE);//kill boss mission score
				bossScore += comboAdditionScore + levelAdditionScore + BASIC_SCORE;
			}
		}
		/// <summary>
		/// Stays 1 until GetLevelData first runs.
		/// </summary>
		private int level = 1;

		private void GetLevelData()
		{
			var data = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInPVE.MainPlayerData;
			level = Singleton<PVCManager>.Instance.CurrentLevel.Level;
			MaxComboKill = data.MaxComboNumber;
			KillTotalNumber = data.TotalKillNumber;
			HeadShotNumber = data.HeadShotNumber;

			// Must follow the reads above, since it uses the fresh MaxComboKill and level.
			comboAdditionScore = COMBO_ADDITION_SCORE * MaxComboKill * level;
			levelAdditionScore = LEVEL_ADDITION_SCORE * level;
		}
	}
}
