/*
 * Builds an AI with eleven states, each created from the same function, this AI and the number 1,
 * and starts it in StateIdleStand.
 */
using UnityEngine;

public class AssaultTrooper : AI
{
    public AssaultTrooper( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 1 );
        StateShoot = new AIStateShoot( function , this , 1 );
        StateIdleDown = new AIStateIdleDown( function , this , 1 );
        StateIdleStand = new AIStateIdleStand( function , this , 1 );
        StateReload = new AIStateReload( function , this , 1 );
        StateDownShoot = new AIStateDownShoot( function , this , 1 );
        StateIdelLeftRead = new AIStateIdelLeftRead( function , this , 1 );
        StateIdelRightRead = new AIStateIdelRightRead( function , this , 1 );
        StateLeftReadShoot = new AIStateLeftReadShoot( function , this , 1 );
        StateRightReadShoot = new AIStateRightReadShoot( function , this , 1 );
        StateNotReadShoot = new AIStateNotReadShoot( function , this , 1 );

        // Assigned after StateIdleStand is constructed; earlier, State would take whatever that
        // field held before.
        State = StateIdleStand;
        GetFunction = function;
    }
}
