/*
 * Nurturing settings grouped by dinosaur type, where each dinosaur type lists nurturing types that
 * each have an integer threshold.
 */
using System.Collections.Generic;

public class NurturingConfig
{
    /// <summary>
    /// Null until assigned, because nothing here creates the list.
    /// </summary>
    public List<DinoNurturingData> DinoNurturingDataList { get; set; }

    public class DinoNurturingData
    {
        public PlayerManager.DinosaurType DinoType { get; set; }

        public List<NurturingData> NurturingDataList { get; set; }

        public class NurturingData
        {
            public PlayerManager.NurturingType NurturingType { get; set; }

            public int Threshold { get; set; }
        }
    }
}
