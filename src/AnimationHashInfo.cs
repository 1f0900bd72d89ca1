/*
 * Plain data holder listing entries, each pairing a PlayerManager.ActionType with an animation
 * name.
 */
using System.Collections.Generic;

public class AnimationHashInfo
{

    public AnimationHashInfo() { }

    public List<AnimationInfo> AnimationsInfo { get; set; }
    
    public class AnimationInfo
    {

        public AnimationInfo() { }

        public PlayerManager.ActionType Type { get; set; }
        public string Name { get; set; }
    }
}
