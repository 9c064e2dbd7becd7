using UnityEngine;

/// <summary>
/// Static tuning tables and formulas for shelf, trolley, billing and lift capacities and timings;
/// all members are static or const, so no instance is needed.
/// </summary>
public class SupermallDesigner
{
    /** At max 10 places are available in mall
     * At default 4 places are available in mall 
     * 
     * 
    */
    public const int Max_SHELVES = 10;
    public const int Default_Unlock = 4;

    /// <summary>
    /// Indexed as [row, column]; only 2x2 entries exist, so callers must keep both indices within
    /// 0..1.
    /// </summary>
    public static int[,] SHELF_LIMIT_PER_UPGRADE = {
                                                       { 10,16 },
                                                       { 20,26 } };

    //10 items==0.5,1,1.5==>W,WH1,WH2==>upgradeIndex==0--(10/0.5)/60==>Mins
    //10 items==1,2,3==>W,WH1,WH2==>upgradeIndex==1--(10/1)/60==>Mins
    //10 items==1.5,3,5==>W,WH1,WH2==>upgradeIndex==2--(10/1.5)/60==>Mins

    public static float[,] SHELF_FILL_TIME_PER_UPGRADE = {
                                                            { 0.5f,1,1.5f },
                                                            { 1,2,3 },
                                                            { 1.5f,3,5} };

    /// <summary>
    /// Entries cover upgrade indices 0..3; indices beyond that are handled by the extrapolation in
    /// getTrolleyLimit.
    /// </summary>
    public static int[] TROLLEY_LIMIT_PER_UPGRADE = { 12, 14, 16, 20 };

    public const int MAX_BUCKET = 4;
    public const float TIME_FOR_BILLING = 1.0f;
    
    public const int LIFT_CAPACITY = 1;
    public const float LIFT_SPEED = 2.5f;

    public const float TIME_FOR_FILL_TROLLLY = 1f;
    public const float TIME_FOR_FILL_SHLEF = 1.5f;


    public const int ShelfUpgradeFactore = 4;


    /// <summary>
    /// Ids 1, 2 and 3 map to 4, 6 and 9; every other id, including 0 and negatives, falls to the
    /// default of 12.
    /// </summary>
    public static int getShelfCapacityPerUpgrade(int upgradeID)
    {
        switch(upgradeID)
        {
            case 1:
                {
                    return 4;

                }
            case 2:
                {
                    return 6;
                }
            case 3:
                {
                    return 9;
                }
            default:
                {
                    return 12;
                }
        }
    }

    /// <summary>
    /// Past the table, each extra level adds 2 to the last entry: index 5 gives 20 + (5 - 3) * 2 =
    /// 24. A negative index will throw when the array is indexed.
    /// </summary>
    public static int getTrolleyLimit(int upgradeIndex)
    {
        if (upgradeIndex < TROLLEY_LIMIT_PER_UPGRADE.Length)
        {
            return TROLLEY_LIMIT_PER_UPGRADE[upgradeIndex];
        }

        int factor = ((upgradeIndex - TROLLEY_LIMIT_PER_UPGRADE.Length + 1) * 2);

        return TROLLEY_LIMIT_PER_UPGRADE[TROLLEY_LIMIT_PER_UPGRADE.Length - 1] + factor;
    }

    /// <summary>
    /// Same rule as getTrolleyLimit applied to upgradeIndex + 1, so index 3 gives 20 + 2 = 22 and
    /// index 4 gives 24.
    /// </summary>
    public static int getTrolleyLimitNext(int upgradeIndex)
    {
        upgradeIndex = upgradeIndex + 1;
        if (upgradeIndex < TROLLEY_LIMIT_PER_UPGRADE.Length)
        {
            return TROLLEY_LIMIT_PER_UPGRADE[upgradeIndex];
        }

        int factor = ((upgradeIndex - TROLLEY_LIMIT_PER_UPGRADE.Length + 1) * 2);

        return TROLLEY_LIMIT_PER_UPGRADE[TROLLEY_LIMIT_PER_UPGRADE.Length - 1] + factor;
    }
}
