/// <summary>
/// Implementations must honour the underage flag from SetUserId, which forbids any data collection.
/// </summary>
public interface IXPlatformAnalyticsManager
{
	void Initialise();
	
	/// <param name='id'>Identifier.</param>
	/// <param name="isUnderage">Specify whether the user is under the age of regulation.  If true, no data collection may be performed.</param>
	void SetUserId(string id, bool isUnderage);
	void AchievementGained(string achievementId);
	void LogEvent(eAnalyticEventType analyticEventType);
	void LogTimedEvent(eAnalyticTimedEventType analyticTimedEventType);
	void EndTimedEvent(eAnalyticTimedEventType analyticTimedEventType);
}
