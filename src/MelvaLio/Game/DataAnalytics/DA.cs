/*
 * Assigns fixed numeric codes to analytics log events, grouped by hundreds, with sub-events
 * numbered just above their group's base code.
 */
using MelvaLio.Base.Utils;
using UnityEngine;

namespace MelvaLio.Game.DataAnalytics
{
	public enum DALogType
	{
		/// <summary>
		/// UNKNOWN is 0, the default value of any unassigned DALogType field.
		/// </summary>
		UNKNOWN = 0,
		
		DOWNLOAD	=	100,
		INSTALL		=	110,
		START		=	120,
		HOT			=	130,
		/// <summary>
		/// The HOT sub-events take 131 to 136, directly after HOT at 130.
		/// </summary>
		HOT_LIST_BEGIN				=	131,
		HOT_LIST_END				=	132,
		HOT_DOWNLOAD_BEGIN			=	133,
		HOT_DOWNLOAD_END			=	134,
		HOT_SUCCESS					=	135,
		HOT_FAILED					=	136,
		SERVER_LIST					=	140,
		SERVER_LIST_SUCCESS			=	141,
		SERVER_LIST_FAILED			=	142,
		QUIT						=	180,
		DELETE						=	190,
		REGISTER	=	200,
		LOGIN		=	210,
		LOGOUT						=	211,
		SWITCH		=	220,

		RENAME		=	300,
		SKIN		=	301,
		LEVEL		=	302,
		VIP			=	303,
		
		PVE			=	400,
		PVE_PREPARE					=	401,
		PVE_ENTER					=	402,
		PVE_COMPLETE				=	403,
		PVE_FAILED					=	404,
		PVC			=	500,
		PVP			=	600,
		
		SHOP		=	700,
		SHOP_SINGLE					=	701,
		SHOP_TEN					=	702,
		
		/// <summary>
		/// Resource codes start at 1000, apart from the other ranges.
		/// </summary>
		GOLD		=	1000,
		DIAMOND		=	1001,
		WEAPON		=	1002,
		BATTERY		=	1003,
		PROP		=	1004
		
	}
}
