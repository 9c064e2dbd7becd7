/*
 * Holds the town map's state as one shared instance: a grid saying which tiles are free, the list
 * of placed items and a per-type count of stored items. The constructor makes the new map the
 * current one; Instance builds one lazily, and setInstanceToNull makes the next access start from
 * an empty, all-free map. Taking an item off the map also cancels its construction and production
 * jobs through JobController. getJsonData flattens the grid, items and storage counts into one
 * JSON object.
 */
using System.Collections.Generic;

/// <summary>
/// The town map: which of the 90×90 tiles are free (true) or covered (false), the items placed
/// on it and the items put into storage. GameData saves it under "mpI" (getJsonData).
/// </summary>
public class MapInfo
{
    public const int SIZE = 90;
    private static MapInfo instance;
    /// <summary>Drawing order of each tile, row by row: tile [r, c] is r*90+c.</summary>
    public static int[,] tileIndex = buildTileIndex();

    private bool[,] tilesInfo = new bool[SIZE, SIZE];
    private List<MapItem> itemsOnMap = new List<MapItem>();
    private List<StoredItem> storedItems = new List<StoredItem>();

    /// <summary>A new map with every tile free; it becomes the current map.</summary>
    public MapInfo()
    {
        for (int i = 0; i < SIZE; i++)
        {
            for (int j = 0; j < SIZE; j++)
            {
                tilesInfo[i, j] = true;
            }
        }
        // Every construction replaces the current map, so a MapInfo built anywhere else becomes
        // what Instance returns.
        instance = this;
    }

    private static int[,] buildTileIndex()
    {
        int[,] index = new int[SIZE, SIZE];
        for (int i = 0; i < SIZE; i++)
        {
            for (int j = 0; j < SIZE; j++)
            {
                // Values run from 0 to 8099 with none repeated; for example, tile [2, 5] gets
                // 2*90+5 = 185.
                index[i, j] = i * SIZE + j;
            }
        }
        return index;
    }

    public static MapInfo Instance
    {
        get
        {
            if (instance == null)
            {
                // The constructor assigns instance itself, so the new object is not stored here.
                new MapInfo();
            }
            return instance;
        }
    }

    public static void setInstanceToNull()
    {
        instance = null;
    }

    public bool[,] getTilesInfo { get { return tilesInfo; } }
    public List<MapItem> ItemsOnMap { get { return itemsOnMap; } }
    public List<StoredItem> StoredItems { get { return storedItems; } }

    public void addItemOnMap(MapItem item)
    {
        // An item already in the list is not added a second time.
        if (!itemsOnMap.Contains(item))
        {
            itemsOnMap.Add(item);
        }
    }

    /// <summary>Takes the item off the map and drops its running jobs.</summary>
    public void removeItemOnMap(MapItem item)
    {
        // The jobs below are dropped even when the item was not in the list.
        itemsOnMap.Remove(item);
        if (item.JobAssign != null)
        {
            JobController.getInstance().removeJob(item.JobAssign);
        }
        // Every queued run is checked, not just the one running; runs still waiting may have no
        // job yet and are skipped.
        foreach (ProductionItem p in item.QueueForProduction)
        {
            if (p.Job != null)
            {
                JobController.getInstance().removeJob(p.Job);
            }
        }
    }

    public void addStoredItem(FACTORY_TYPE factoryType, Decorative_type decorativeType)
    {
        // There is one entry per pair of factory type and decorative type; storing the same
        // decorative twice gives one entry with count 2.
        StoredItem stored = findStored(factoryType, decorativeType);
        if (stored == null)
        {
            stored = new StoredItem();
            stored.factoryType = factoryType;
            stored.decorativeType = decorativeType;
            storedItems.Add(stored);
        }
        stored.count++;
    }

    /// <summary>Takes one such item out of storage; false when none was stored.</summary>
    public bool removeStoredItem(FACTORY_TYPE factoryType, Decorative_type decorativeType)
    {
        StoredItem stored = findStored(factoryType, decorativeType);
        // A missing entry and an entry already at zero both fail without changing anything.
        if (stored == null || stored.count <= 0)
        {
            return false;
        }
        stored.count--;
        if (stored.count <= 0)
        {
            // An entry is dropped at zero, so the list and the saved data hold only items actually
            // in storage.
            storedItems.Remove(stored);
        }
        return true;
    }

    private StoredItem findStored(FACTORY_TYPE factoryType, Decorative_type decorativeType)
    {
        foreach (StoredItem s in storedItems)
        {
            if (s.factoryType == factoryType && s.decorativeType == decorativeType)
            {
                return s;
            }
        }
        return null;
    }

    public SimpleJSON.JSONObject getJsonData()
    {
        SimpleJSON.JSONObject n = new SimpleJSON.JSONObject();
        SimpleJSON.JSONArray tiles = new SimpleJSON.JSONArray();
        for (int i = 0; i < SIZE; i++)
        {
            for (int j = 0; j < SIZE; j++)
            {
                // Tiles are written row by row, 8100 numbers in the same order as tileIndex, with
                // 1 for free and 0 for covered.
                tiles.Add(new SimpleJSON.JSONNumber(tilesInfo[i, j] ? 1 : 0));
            }
        }
        n.Add("t_i", tiles);
        SimpleJSON.JSONArray items = new SimpleJSON.JSONArray();
        foreach (MapItem item in itemsOnMap)
        {
            items.Add(item.getJsonData());
        }
        n.Add("items", items);
        SimpleJSON.JSONArray stored = new SimpleJSON.JSONArray();
        foreach (StoredItem s in storedItems)
        {
            SimpleJSON.JSONObject o = new SimpleJSON.JSONObject();
            // Both enum types are saved as their integer values.
            o.Add("fT", new SimpleJSON.JSONNumber((int)s.factoryType));
            o.Add("dT", new SimpleJSON.JSONNumber((int)s.decorativeType));
            o.Add("cnt", new SimpleJSON.JSONNumber(s.count));
            stored.Add(o);
        }
        n.Add("sitms", stored);
        return n;
    }
}
