/*
 * A single sparkle effect that SetPosition moves to a point and lights for one second, switching
 * off early if the player moves beyond MaxDist. A pause caused by distance is remembered in
 * bSuspended. Update then restarts emission with a fresh one-second timer when the player comes
 * back within MaxDist. Emission that ran out its timer stays off. The static instance is whichever
 * one ran Awake last.
 */
using UnityEngine;

public class SparkleMotion : CalletorBehaviour
{
    public ParticleEmitter sparkles;
	private float activeTimer;
    private bool bSuspended;
    public bool bHide;
    float minDist = 2f;
    float MaxDist = 3f;
	

    //---------------------------------------------------------------
    // SparkleMotion Unity Framework Methods
    //---------------------------------------------------------------

    void Start() 
    {
		activeTimer = 0f;		
        sparkles.emit = false;

	}
	
	void Update()
    {

        GameObject lPlayer = PlayerManager.Player;

        // With no player there is no distance check, so the emitter is left as it is.
        if (lPlayer == null)
            return;

        float lDistToPlayer = Vector3.Distance(lPlayer.transform.position, transform.position);

        if (sparkles.emit == true)
        {
            activeTimer -= Time.deltaTime;
            // check active timer
            if (activeTimer < 0)
            {
                sparkles.emit = false;
            }
            else if(lDistToPlayer > MaxDist)
            {
                sparkles.emit = false;
                bSuspended = true;                
            }
        }
        else
        {
            if(lDistToPlayer < MaxDist && bSuspended)
            {
                activeTimer = 1f;
                sparkles.emit = true;
                bSuspended = false;
            }
        }
	}
	
    //---------------------------------------------------------------
    // SparkleMotion Public Methods
    //---------------------------------------------------------------   

    public void SetMaxDist(float fDist)
    {
        MaxDist = fDist;
    }
    
    public void SetPosition(Vector3 xPos)
    {
        transform.position = xPos;
        // With bHide set nothing is emitted, and since bSuspended is cleared, Update won't start
        // emission either.
        if (bHide == false)
        {
            sparkles.emit = true;
        }
        activeTimer = 1f;
        bSuspended = false;
    }

    //---------------------------------------------------
    // Singleton Related
    //---------------------------------------------------
    
    private static SparkleMotion sSparkleMotion = null;
    

    public static SparkleMotion Get()
    {
        return sSparkleMotion;
    }
    

    protected override void Awake()
    {
        sSparkleMotion = this;
        base.Awake();
    }
}
