/// <summary>
/// Movement and behaviour control schemes, with implicit values from zero.
/// </summary>
public enum eControlSystem
{
    eNone,
    ePointAndClick,
    eDirectControl,
    ePointAndRun,
    eReverseDirectControl,
    eInvertedReverseDirectControl,
    eTapHold_RD_Control,
    eTapHold_IRD_Control,
    eRouteToResource,
    eRaceDriver,
    eTankControl,
    /// <summary>
    /// eControlSystemMax equals eleven, and eStatic through eWalkToPoint follow it at twelve to
    /// eighteen.
    /// </summary>
    eControlSystemMax,
    eStatic,
    eWander,
    eFollowPlayer,
    eFollow,
    eSteeringBehaviour,
    eFlee,
	eWalkToPoint,
}
