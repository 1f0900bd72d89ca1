/// <summary>
/// Camera modes, starting with NotSet at zero, which is also the enum's default value; eMAXCAMERAS
/// follows FreeSteadyCamera, so its value equals the number of members declared before it, NotSet
/// included.
/// </summary>
public enum CameraMode
{
	NotSet,

	// Basic cameras.
	Standard,
	RotateAround,
	StandardAxisLocked,
	StandardFixedRotation,
	StaticFixed,
	StaticTracking,
	TV,
	GUICam,
	CutScene,
	FixedNavigatingCameraParameters,
	FollowNavigatingCameraParameters,
	Paddock,
	LookAtFromBoat,
	RacingCamera,
	RacingCameraTargetting,
	ReverseDirectCameraParameters_1,
	ReverseDirectCameraParameters_2,
	ReverseDirectCameraParameters_3,
	ReverseDirectSteadyCameraParameters_1,
	ReverseDirectSteadyCameraParameters_2,
	ReverseDirectSteadyCameraParameters_3,
	ChaseGameCamera,
	RailCamera,
	FreeSteadyCamera,

	eMAXCAMERAS
}
