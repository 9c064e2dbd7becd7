using System;

/// <summary>
/// A group of trees covering map cells, cleared over a cutting time.
/// </summary>
[Serializable]
public class TreeSetData
{
    public string key;
    public int row;
    public int col;
    public int rows = 1;
    public int cols = 1;
    public bool isCut;
    public long cutStartTime;
    public long cutTimeRequired;

    public bool isCuttingDone()
    {
        return cutStartTime > 0 && Util.getCurrentMillis(true) >= cutStartTime + cutTimeRequired;
    }
}
