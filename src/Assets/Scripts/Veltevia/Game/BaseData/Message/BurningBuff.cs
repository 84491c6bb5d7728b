/*
 * Applies damage-over-time hits to the AI in one-second steps, using one DamageData built in the
 * constructor from the value and the source player id.
 */
using UnityEngine;

public class BurningBuff : BuffBase
{
    private float burnTime;
    private float spacingTime = 1f;

    private DamageData data = new DamageData();

    public BurningBuff( float time , float value , int playerId , BuffBase buff , AIGetFunction aifunction , AIWaveData data )
        : base( time , value , buff , aifunction , data )
    {
        this.burnTime = time;

        // A burn from another player's id is flagged IsServer; the local player's own burn is not.
        if( playerId != MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId )
        {
            this.data.IsServer = true;
        }
        else
        {
            this.data.IsServer = false;
        }
        this.data.Damage = (int)value;
        this.data.IsUse = true;
        this.data.Type = DamageType.DOT;
        this.data.DamagePosition = Vector3.zero;
        this.data.DamageDistance = Vector3.zero;
        this.data.DamageFrom = playerId;
    }

    public override void UpdateListening()
    {
        UpdateTime();

        // Example: a duration of 5 hits once lifeTime is 4 or less, then burnTime becomes 4 and
        // the next hit waits for 3 or less.
        if( this.burnTime - this.lifeTime >= spacingTime )
        {
            this.data.DamagePosition = this.aifunction.transform.position;
            aifunction.AI_Data.AIDecreaseHealth( this.data );

            this.burnTime -= 1f;
        }
    }
}
