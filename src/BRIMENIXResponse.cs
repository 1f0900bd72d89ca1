/// <summary>
/// Serializable classes mirror a nested response: sections hold utterance parts and sub-responses
/// with ordinary and phonetic text.
/// </summary>
[System.Serializable]
public class BRIMENIXResponse
{
	public string activityId;
	public BRIMENIXSection[] sections;
}

[System.Serializable]
public class BRIMENIXSection
{
	public string utterancePart;
	public BRIMENIXSubResponse[] responses;
}

[System.Serializable]
public class BRIMENIXSubResponse
{
	public string activityType;
	public string ordinaryText;
	public string phoneticText;
	public string responseType;
	public string sourceType;
	public BRIMENIXSubResponseData data;
}

/// <summary>
/// Declares no fields, so nothing is read into data.
/// </summary>
[System.Serializable]
public class BRIMENIXSubResponseData
{
}
