using UnityEngine;

/// <summary>
/// The basket stand at the store's door: one basket per customer in the store, so the baskets
/// available (the stand's default ones plus the extra baskets bought as in-game decoratives) cap
/// how many customers shop at once. Shows one basket object per basket available.
/// </summary>
public class InBucketStandController : Singleton<InBucketStandController>
{
    public int defaultAvailableBaskets = SupermallDesigner.MAX_BUCKET;
    public GameObject[] baskets = new GameObject[0];
    int bucketsAvailable = -1;

    public int BucketsAvailable
    {
        get
        {
            if (bucketsAvailable < 0)
            {
                updateBucketsAvailable();
            }
            return bucketsAvailable;
        }
    }

    void Start()
    {
        updateBucketsAvailable();
    }

    public void updateBucketsAvailable()
    {
        bucketsAvailable = defaultAvailableBaskets + InGameDecoratives.Instance.AdditionalBaskets;
        for (int i = 0; i < baskets.Length; i++)
        {
            baskets[i].SetActive(i < bucketsAvailable);
        }
    }
}
