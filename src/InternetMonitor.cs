using UnityEngine;
using System;

/// <summary>
/// Pings a public address about every 15 seconds and raises events only when the up or down status
/// changes.
/// </summary>
public class InternetMonitor : CalletorBehaviour
{
   // Variables
 
	public static InternetMonitor Get
	{ 
		get 
		{ 
			return sInstance; 
		}
	}
	
    private const string mPingAddress = "8.8.8.8" ; // Ping Google's DNS Server
    private const float mWaitingTime = 20.0f;      // Time in Seconds to timeout
    private const float mPingInterval = 15.0f;      // Time in Seconds between pings
 
    // Other Variables
 
    private Ping mPing; 
    private float mPingStartTime; 
    private float mPingResponseTime;

	private static InternetMonitor sInstance = null;


	public eInternetStatus InternetStatus;

	public event EventHandler<EventArgs> InternetIsDown;
	public event EventHandler<EventArgs> InternetIsUp;
	
	
	
	protected override void Awake()
	{
		base.Awake();
		
		sInstance = this;
	}

	void Start()
	{
	    mPing = null;
   		mPingStartTime = 0;
		// Backdated by one interval so the first Update pings right away.
		mPingResponseTime = -1*mPingInterval;
		InternetStatus = eInternetStatus.INTERNET_UNKNOWN;
	}
    
    bool isInternetPossiblyReachable()
    {
		// Within reason, this should be a good (simple) check to see if our internet connection seems alive.
		// Not an accurate check, but a rough check.
		
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
    
	void Update()
	{	
		// Check if time passed since last ping response since the last ping is greater than interval
		float dtSinceLastPingResponseSeconds = Time.time - mPingResponseTime;
		// The interval is counted from the last result, not from the last ping start, so with a 20
		// second timeout pings can be up to 35 seconds apart.
		bool doPingNow = (dtSinceLastPingResponseSeconds >= mPingInterval);

		if (mPing == null && doPingNow)
		{
			if (isInternetPossiblyReachable())
			{
				// A new ping starts only when none is running and the OS reports some connection.
				mPing = new Ping(mPingAddress);
				mPingStartTime = Time.time;
			}
			else if (InternetStatus != eInternetStatus.INTERNET_DOWN)
			{
				InternetStatus = eInternetStatus.INTERNET_DOWN;
				FireInternetIsDownEvent();
			}
			
		}

		// Wait for a running ping to respond

		if (mPing != null)
		{
			bool pingFailedOrSucceeded = true;
			
			// A completed ping counts as internet up only if it has a valid round-trip time.
			if ( mPing.isDone)
			{
				if (mPing.time >= 0)
				{
					if (InternetStatus != eInternetStatus.INTERNET_UP)
					{
						InternetStatus = eInternetStatus.INTERNET_UP;
						FireInternetIsUpEvent();
					}
				}
				else if (InternetStatus != eInternetStatus.INTERNET_DOWN)
				{
					InternetStatus = eInternetStatus.INTERNET_DOWN;
					FireInternetIsDownEvent();
				}
			}
			else
			{
				// Timeout if we are waiting too long: 
				float pingDt = Time.time - mPingStartTime;
				if (pingDt >= mWaitingTime)
				{
					if (InternetStatus != eInternetStatus.INTERNET_DOWN)
					{
						InternetStatus = eInternetStatus.INTERNET_DOWN;
						FireInternetIsDownEvent();
					}
					DebugUtils.LogMessage(MessageFilter.Network, "Ping timed out!");
				}
				else
				{
					pingFailedOrSucceeded = false;
				}
			}

			if (pingFailedOrSucceeded)
			{
				mPing = null;
				// Clearing the ping after a result or timeout lets the next interval start.
				mPingResponseTime = Time.time;			
			}
		}
	}

	private void FireInternetIsDownEvent ()
	{
		if( InternetIsDown != null )
		{
			InternetIsDown( this, EventArgs.Empty );
		}
	}
	
	private void FireInternetIsUpEvent ()
	{
		if( InternetIsUp != null )
		{
			InternetIsUp( this, EventArgs.Empty );
		}
	}
}
