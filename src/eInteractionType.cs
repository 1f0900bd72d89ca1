/// <summary>
/// Interaction and event kinds with explicit values. Because eNone is minus one,
/// default(eInteractionType) is zero, which equals eMeat rather than eNone.
/// </summary>
public enum eInteractionType
{
    /// <summary>
    /// With eNone at minus one, the other thirty-seven members run contiguously from zero to
    /// thirty-six.
    /// </summary>
    eNone                   = -1,
    eMeat                   = 0,
    eBerries                = 1,
    eDecal                  = 2,
    eFossil                 = 3,
    eMom                    = 4,
    eWater                  = 5,
    eNest                   = 6,
    eDragonFly              = 7,
    eBoulderBall            = 8,
    eBeeSwarm               = 9,
    eBoatRide               = 10,
    eVolcanoLook            = 11,
    eResourceRouting        = 12,
    eGrass                  = 13,
    eRacer                  = 14,
    eMineral                = 15,
    eBugs                   = 16,
    eBoneyard               = 17,
    eScaryCave              = 18,
    ePetting                = 19,
    ePainting               = 20,
    eDarwin                 = 21,
    eBecameHungry           = 22,
    eBecameThirsty          = 23,
    eBecameTired			= 24,
    eNeedLove				= 25,
    eWrongFood				= 26,
	eFootPrints				= 27,
	eSawApatosaurus			= 28,
	eSawTRex				= 29,
	eMarkings				= 30,
    /// <summary>
    /// The values are pinned, so moving lines leaves every member's number unchanged.
    /// </summary>
    eEruption               = 31,
    eLavaSlide              = 32,
    eClimbed                = 33,
    eFoundFriend            = 34,
    eNarrativeEvent         = 35,
	eTheEnd					= 36
}
