/*
 * Event data that carries a DinoBehavior, set once in the constructor and read back through
 * CurrentBehavior.
 */
using System;

public class DinoEventArgs : EventArgs
{
    public DinoEventArgs(DinoBehavior behavior)
    {
        mDinoBehavior = behavior;
    }

    public DinoBehavior CurrentBehavior
    {
        get
        {
            return mDinoBehavior;
        }
    }

    private DinoBehavior mDinoBehavior;
}
