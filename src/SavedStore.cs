using System;

/// <summary>
/// Reading and writing the stores kept with BinaryFormatter (SellerManagement,
/// ProductsCountMaintainer, TreeSetDataController, DemandGenerationDetails) under
/// AdsManager.FilePath, the same way HttpRequest writes what it restores from the server.
/// </summary>
internal static class SavedStore
{
    public static T Load<T>(string fileName) where T : class
    {
        try
        {
            return Util.ReadFromBinaryFile<T>(AdsManager.FilePath + fileName);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Could not read " + fileName + ": " + e.Message);
            return null;
        }
    }

    public static void Save<T>(string fileName, T store)
    {
        try
        {
            Util.WriteToBinaryFile<T>(AdsManager.FilePath + fileName, store, false);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Could not write " + fileName + ": " + e.Message);
        }
    }
}
