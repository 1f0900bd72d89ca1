// Stand-in for the FingerGestures point-cloud gesture: carries the name of the recognized template. See README.
public class PointCloudGesture
{
	public PointCloudGestureTemplate RecognizedTemplate;
}

public class PointCloudGestureTemplate
{
	public string name;
}
