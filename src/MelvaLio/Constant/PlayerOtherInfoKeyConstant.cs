/*
 * Holds five string keys for a player's history and best PvC records; they are const, so their
 * exact text is compiled into each caller.
 */
using System;

namespace MelvaLio.Constant
{
	public class PlayerOtherInfoKeyConstant
	{
		public const String HISTORY_CHALLENGE_SECTION_MAX_PASS_NUM = "pvcmaxpassnum";
		public const String HISTORY_CHALLENGE_SECTION_MAX_SCORE = "pvcmaxscore";
		public const String HISTORY_PLAYER_MAX_GRADE = "maxgrade";
		public const String MAX_PVC_SECTION_ID = "maxpvcsId";
		public const String MAX_PVC_GRADE = "maxpvcGrade";
	}
}
