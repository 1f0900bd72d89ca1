/*
 * Serializable state for a caption tumbler: option strings, the labels showing them, the current
 * index, its bounds, and start, end and screen-position values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
	
[Serializable]
public class StorybookTumbler
{
	public	bool					active;
	public 	List<string>			mTumblerOptions;
	public 	float					mOriginalPos;
	public 	List<UILabel>			mCaptionLabels;
	public 	int						mCurrentIndex;
	public	Bounds					mTumblerRect;
	public	float					fScreenPosRatio;
	
	public	float					mStart;
	public	float					mEnd;
}
