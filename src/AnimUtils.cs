/*
 * Appends one line per state of a legacy Animation, giving its name and blend weight, and skips
 * disabled states when enabledOnly is set.
 */
using System.Text;
using UnityEngine;

public abstract class AnimUtils
{
    protected  AnimUtils() {}
	
	public static void ToStringBuilder(StringBuilder builder, Animation animation, bool enabledOnly)
	{
		foreach (AnimationState animState in animation)
		{
			if (enabledOnly && !animState.enabled)
			{						  
			    continue;
			}
			
			builder.AppendFormat("anim {0}, weight {1}", animState.name, animState.weight);
			builder.AppendLine();
		}
	}
}
