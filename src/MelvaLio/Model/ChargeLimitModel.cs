/*
 * Reads one recharge option from a server data object: base and reward diamond counts, price and
 * first-charge flag. Only IsFirst can change afterwards, through SetIsFirst.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
	public class ChargeLimitModel{
		public	ChargeLimitModel(ISFSObject obj){
			ChargeBaseDiamond=obj.GetInt ("b_number");
			ChargeRewardDiamond=obj.GetInt ("r_number");
			ChargePrice=obj.GetInt ("price");
			IsFirst = obj.GetBool ("isFirst");
		}

		public int ChargeBaseDiamond{get;private set;}
		public int ChargeRewardDiamond{get;private set;}
		public int ChargePrice{get;private set;}
		public bool IsFirst { get; private set; }

		public void SetIsFirst(bool flag)
		{
			IsFirst = flag;
		}
	}
}
