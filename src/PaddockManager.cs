/*
 * Keeps the scene's single instance and turns the drink, eat and sleep handlers into flags on the
 * assigned DinoPaddockBehavior, logging each call.
 */
using UnityEngine;

public class PaddockManager : CalletorBehaviour
{
    private static PaddockManager mInstance = null;
    public static PaddockManager Get 
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Must be assigned before any On handler runs, since each one dereferences it. Nothing here
    /// clears the flags it sets.
    /// </summary>
    public DinoPaddockBehavior mCurrentBehavior = null;

    public enum BehaviorButtonType
    {
        /// <summary>
        /// None is 0, so a default value means no button.
        /// </summary>
        None = 0,
        Eat,
        Drink,
        Sleep,

    }

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
    }

	void Start()
    {
	}

    public void OnDrink()
    {
        mCurrentBehavior.Drink = true;
        DebugUtils.Log( "OnDrink" );
    }

    public void OnEat()
    {
        mCurrentBehavior.Eat = true;
        DebugUtils.Log( "OnEat" );
    }

    public void OnSleep()
    {
        mCurrentBehavior.Sleep = true;
        DebugUtils.Log( "OnSleep" );
    }

}
