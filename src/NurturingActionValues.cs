/*
 * Plain data holders mapping each action type to a value and a debug value.
 */
using System.Collections.Generic;

public class NurturingActionValues
{
    public NurturingActionValues()
    {
    }
    /// <summary>
    /// An auto-property with no initialiser, so the list is null until it is assigned.
    /// </summary>
    public List<NurturingActionInfo> NurturingActionInfoList { get; set; }
    public class NurturingActionInfo
    {
        public NurturingActionInfo()
        {
        }
        public PlayerManager.ActionType ActionType { get; set; }
        public ValuesInfo Values { get; set; }
        public class ValuesInfo
        {
            public ValuesInfo()
            {
            }
            /// <summary>
            /// Each entry carries two floats. Which one is used is decided elsewhere.
            /// </summary>
            public float Value { get; set; }
            public float DebugValue { get; set; }
        }
    }
}
