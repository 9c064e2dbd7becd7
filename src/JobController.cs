using System.Collections.Generic;

/// <summary>
/// Runs the timed jobs: MapEngine calls update() every frame, which ends the registered jobs whose
/// time is up, starts and ends the production runs at the head of each map item's queue (also
/// those read from a save, which are not registered) and the sellers' package shipments.
/// </summary>
public class JobController
{
    private static JobController instance;
    private List<Job> jobs = new List<Job>();

    public static JobController getInstance()
    {
        if (instance == null)
        {
            instance = new JobController();
        }
        return instance;
    }

    public void addJob(Job job)
    {
        if (job != null && !job.IsCompleted && !jobs.Contains(job))
        {
            jobs.Add(job);
        }
    }

    public void removeJob(Job job)
    {
        jobs.Remove(job);
    }

    public void update()
    {
        for (int i = jobs.Count - 1; i >= 0; i--)
        {
            if (i < jobs.Count)
            {
                jobs[i].CheckFinished();
            }
        }
        List<MapItem> items = MapInfo.Instance.ItemsOnMap;
        for (int i = 0; i < items.Count; i++)
        {
            List<ProductionItem> queue = items[i].QueueForProduction;
            if (queue.Count == 0 || items[i].State == MapItem.STATE_BUILD)
            {
                continue;
            }
            if (queue[0].Job == null)
            {
                queue[0].StartJob();
            }
            queue[0].Job.CheckFinished();
        }
        foreach (Seller seller in Market.Sellers)
        {
            foreach (SellerProduct package in seller.Packages)
            {
                if (package.Job != null)
                {
                    package.Job.CheckFinished();
                }
            }
        }
    }
}
