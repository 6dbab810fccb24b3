/// <summary>
/// Table of joint names that effects attach to, addressed by index. The index comes from the second
/// field of an effect event string, so 0 is "reference" and 59 is "EF_30".
/// </summary>
public class utlBattleSystemParentPoint
{
    public static readonly string[] _gParentJointName = new string[] { 
        "reference", "EF_mzf_def", "SKL_001_SPINE", "SKL_000_WAIST", "SKL_002_CHEST", "SKL_003_NECK", "SKL_004_HEAD", "SKL_010_LSHLD", "SKL_011_LUARM", "SKL_012_LFARM", 
        "SKL_013_LHAND", "SKL_020_RSHLD", "SKL_021_RUARM", "SKL_022_RFARM", "SKL_023_RHAND", "SKL_030_LTHIGH", "SKL_031_LLEG", "SKL_032_LFOOT", "SKL_033_LTOE", "SKL_040_RTHIGH", 
        "SKL_041_RLEG", "SKL_042_RFOOT", "SKL_043_RTOE", "MTP_LHAND_A", "MTP_LHAND_B", "MTP_LHAND_C", "MTP_RHAND_A", "MTP_RHAND_B", "MTP_RHAND_C", "EF_00", 
        "EF_01", "EF_02", "EF_03", "EF_04", "EF_05", "EF_06", "EF_07", "EF_08", "EF_09", "EF_10", 
        "EF_11", "EF_12", "EF_13", "EF_14", "EF_15", "EF_16", "EF_17", "EF_18", "EF_19", "EF_20", 
        "EF_21", "EF_22", "EF_23", "EF_24", "EF_25", "EF_26", "EF_27", "EF_28", "EF_29", "EF_30"
     };

    /// <summary>
    /// Returns the identity list 0 through 59, one entry per joint name.
    /// </summary>
    public static int[] getParentJointIndex()
    {
        int[] numArray = new int[_gParentJointName.Length];
        for (int i = 0; i < numArray.Length; i++)
        {
            numArray[i] = i;
        }
        return numArray;
    }
}
