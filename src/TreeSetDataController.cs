using System;
using System.Collections.Generic;

/// <summary>
/// The tree sets of the map by key and the one being cut; kept in TreeSet.dat.
/// </summary>
[Serializable]
public class TreeSetDataController
{
    public const string FileName = "TreeSet.dat";
    private static TreeSetDataController instance;

    public Dictionary<string, TreeSetData> ListOfTreeSet = new Dictionary<string, TreeSetData>();
    private string cuttingKey;

    public static TreeSetDataController getInstacne()
    {
        if (instance == null)
        {
            instance = SavedStore.Load<TreeSetDataController>(FileName) ?? new TreeSetDataController();
        }
        return instance;
    }

    public static void setNull()
    {
        instance = null;
    }

    /// <summary>Writes the given store to the file; it becomes the current one.</summary>
    public static void saveData(TreeSetDataController controller)
    {
        instance = controller;
        SavedStore.Save(FileName, controller);
    }

    public void saveData()
    {
        saveData(this);
    }

    /// <summary>Key of the tree set being cut, or null.</summary>
    public string getTreesetCutting()
    {
        return cuttingKey;
    }

    /// <summary>
    /// Ends a cut whose time is up: the set is cleared and its cells are freed on the map. The
    /// store is written afterwards.
    /// </summary>
    public void reset()
    {
        TreeSetData data;
        if (cuttingKey != null && ListOfTreeSet.TryGetValue(cuttingKey, out data) && data.isCuttingDone())
        {
            data.isCut = true;
            cuttingKey = null;
            bool[,] tiles = MapInfo.Instance.getTilesInfo;
            for (int i = data.row; i < data.row + data.rows && i < MapInfo.SIZE; i++)
            {
                for (int j = data.col; j < data.col + data.cols && j < MapInfo.SIZE; j++)
                {
                    if (i >= 0 && j >= 0)
                    {
                        tiles[i, j] = true;
                    }
                }
            }
        }
        saveData();
    }
}
