/*
 * Plain data for pickups. Each pickup ID holds a list that maps nurturing types to float values.
 */
using System.Collections.Generic;

public class NurturingPickUpValues
{
    public NurturingPickUpValues()
    {
    }
    /// <summary>
    /// Null until assigned, because the property has no initialiser.
    /// </summary>
    public List<NurturingPickUp> NurturingPickUpList { get; set; }
    public class NurturingPickUp
    {
        public NurturingPickUp()
        {
        }
        public string PickUpID { get; set; }
        /// <summary>
        /// This nested list is also null until set. An ID may have any number of type entries.
        /// </summary>
        public List<NurturingSpeedInfo> NurturingSpeedList { get; set; }
        public class NurturingSpeedInfo
        {
            public NurturingSpeedInfo()
            {
            }
            public PlayerManager.NurturingType NurturingType { get; set; }
            public float Value { get; set; }
        }
    }
}
