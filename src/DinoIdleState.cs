/*
 * Chooses what an idle dino does next. An attract request is honoured at any time. Every other
 * switch waits until IsInIdleAnimation is true, and then the first matching condition, in the
 * order written, picks the next state. If none match, the dino stays idle and UpdateIdle runs.
 */
using UnityEngine;

public sealed class DinoIdleState : State<DinoBehavior>, IState
{
    private DinoIdleState()
	{
	}
    private static readonly DinoIdleState mInstance = new DinoIdleState();
    public static DinoIdleState Get
    {
        get
        {
            return mInstance;
        }
    }

    public void EnterState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.EnterIdle();
    }

    public void UpdateState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);

        // Attract is checked before the idle-animation gate, so it can interrupt even while the
        // idle animation has not started.
        if (mBehavior.IsAttract())
        {
            mBehavior.StateMachine.ChangeState(DinoAttractState.Get);
        }
        else if (!mBehavior.IsInIdleAnimation())
        {
            // Until the idle animation is playing, every other request is held and UpdateIdle is
            // not called either.
            return;
        }
        else if (mBehavior.DinoPetting)
        {
            // Petting outranks everything below it. For example, a dino with both DinoPetting and
            // EatBehavior set goes to DinoPetting.
            mBehavior.StateMachine.ChangeState(DinoPetting.Get);
        }
        else if (mBehavior.NopState)
        {
            mBehavior.StateMachine.ChangeState(DinoNopState.Get);
        }
        else if (mBehavior.SleepBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoSleepIntoState.Get);
        }
        else if (mBehavior.IsRecoil())
        {
            mBehavior.StateMachine.ChangeState(DinoRecoilState.Get);
        }
        else if (mBehavior.IsSlide())
        {
            mBehavior.StateMachine.ChangeState(DinoSlideState.Get);
        }
        else if (mBehavior.IsRiverRide)
        {
            // A river ride is checked before eat, drink and movement, so a dino with both
            // IsRiverRide and IsMoving true waits for the boat instead of moving.
            mBehavior.StateMachine.ChangeState(DinoWaitingToSailBoatState.Get);
        }
        else if (mBehavior.EatBehavior)
        {
            // When EatBehavior and DrinkBehavior are both true, eating wins and drinking stays
            // pending.
            mBehavior.StateMachine.ChangeState(DinoEatState.Get);
        }
        else if (mBehavior.DrinkBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoDrinkState.Get);
        }
        else if (mBehavior.IsMoving())
        {
            mBehavior.StateMachine.ChangeState(DinoMoveState.Get);
        }
        else if (mBehavior.LoveBehavior)
        {
            mBehavior.StateMachine.ChangeState(DinoLoveState.Get);
        }
        else if (mBehavior.LoveWithFriend)
        {
            mBehavior.StateMachine.ChangeState(DinoLoveWithFriendState.Get);
        }
        else if (mBehavior.IsInteract())
        {
            mBehavior.StateMachine.ChangeState(DinoInteractState.Get);
        }
        else if (mBehavior.IsAchieve())
        {
            mBehavior.StateMachine.ChangeState(DinoAchieveState.Get);
        }
        else if (mBehavior.IsNPC)
        {
            // IsNPC is checked last before the fallback, so an NPC follows its leader only when no
            // other request applies.
            mBehavior.StateMachine.ChangeState(DinoFollowLeader.Get);
        }
        else
        {
            // UpdateIdle runs only for a dino that is in its idle animation and has no pending
            // request.
            mBehavior.UpdateIdle();
        }
    }

    public void ExitState(CalletorBehaviour behavior)
    {
        CastBehaviorTo(behavior);
        mBehavior.ExitIdle();
    }
}
