/*
 * Plain data holder listing entries, each pairing a PlayerManager.ActionType with an animator
 * parameter name.
 */
using System.Collections.Generic;

public class AnimatorParameterInfo
{

    public AnimatorParameterInfo() { }

    public List<ParameterInfo> ParametersInfo { get; set; }

    public class ParameterInfo
    {

        public ParameterInfo() { }

        public PlayerManager.ActionType Type { get; set; }
        public string Name { get; set; }
    }
}
