/// <summary>
/// State contract: enter, update and exit, each receiving the CalletorBehaviour acted upon.
/// </summary>
public interface IState
{
	void EnterState(CalletorBehaviour behavior);
	
	void UpdateState(CalletorBehaviour behavior);

	void ExitState(CalletorBehaviour behavior);
}
