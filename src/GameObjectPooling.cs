/*
 * Keeps reusable instances of six prefabs, each in its own list, parented under this object.
 * During loading, the pool coroutines prefill the lists and add their share of
 * LoadingGame.Instance.Percent, spread over the items they create so the bar ends exactly
 * percentToAdd higher. Callers take an instance with a get method, which removes the first one
 * from its list, or creates a new inactive one when the list is empty. They hand it back with the
 * matching add-back method, which deactivates it, re-parents it here and appends it to the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectPooling : Singleton<GameObjectPooling>
{

    public GameObject TodoTaskItemPrefeb;
    public GameObject achivementItem;
    public Ticker ticker;
    public Seeds seed;
    public XPEffect effect;
    public SaleProfileUI saleProfileUI;

    /// <summary>
    /// Prefill count for most pools; the seed pool creates 50 regardless of this value, and the
    /// achievement pool creates five times this value.
    /// </summary>
    public int maxPoolItems = 10;

    private List<Ticker> tickerList = new List<Ticker>();
    private List<XPEffect> effectItemList = new List<XPEffect>();

    private List<TaskItemUI> taskItemList = new List<TaskItemUI>();
    private List<Seeds> seedsItemList = new List<Seeds>();
    private List<AchivementUI> achivements = new List<AchivementUI>();
    private List<SaleProfileUI> saleProfileUIs = new List<SaleProfileUI>();

    public IEnumerator poolEffectItems(float percentToAdd)
    {
        // Each instance advances the loading bar by an equal share, e.g. percentToAdd 20 over 10
        // items gives 2 per item. The check after the loop adds any float rounding difference so
        // the total comes to exactly percentToAdd.
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            XPEffect effectItem = Instantiate<XPEffect>(effect);
            effectItem.transform.SetParent(transform, false);
            effectItem.transform.position = transform.position;
            effectItemList.Add(effectItem);
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        yield return new WaitForSeconds(0.001f);
    }

    public IEnumerator poolTickerItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            Ticker tickerItem = Instantiate<Ticker>(ticker);
            tickerItem.transform.SetParent(transform, false);
            tickerItem.transform.position = transform.position;
            tickerList.Add(tickerItem);
            added += adder;
            LoadingGame.Instance.Percent += adder;
            // Yielding after each instance spreads ticker creation over several frames. The
            // effect, seed, sale-profile and achievement pools build everything before a single
            // yield.
            yield return new WaitForSeconds(0.001f);
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
    }

    public IEnumerator poolSeedsItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        // Creates 50 seeds while adder is still based on maxPoolItems, so the bar first overshoots
        // and the correction below pulls it back. With percentToAdd 10 and maxPoolItems 10, adder
        // is 1, added reaches 50, and Percent then receives -40, netting 10.
        for (int i = 0; i < 50; i++)
        {
            Seeds seedAnim = Instantiate<Seeds>(seed);
            seedAnim.transform.SetParent(transform, false);
            seedAnim.transform.position = transform.position;
            seedsItemList.Add(seedAnim);
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        yield return new WaitForSeconds(0.001f);
    }

    public IEnumerator poolTaskItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            // The task and achievement pools instantiate a GameObject prefab and store its
            // component. Unlike the effect, ticker and seed pools, they leave the instance at its
            // local position instead of moving it to this object's position.
            GameObject todoTask = Instantiate(TodoTaskItemPrefeb);
            todoTask.transform.SetParent(transform, false);
            taskItemList.Add(todoTask.GetComponent<TaskItemUI>());
            added += adder;
            LoadingGame.Instance.Percent += adder;
            yield return new WaitForSeconds(0.001f);
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
    }

    public IEnumerator poolSaleProfileUIs(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            SaleProfileUI profileUI = Instantiate<SaleProfileUI>(saleProfileUI);
            profileUI.transform.SetParent(transform, false);
            saleProfileUIs.Add(profileUI);
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        yield return new WaitForSeconds(0.001f);
    }

    public IEnumerator poolAchivementsItems(float percentToAdd)
    {
        // This local hides the field: with the default of 10, the pool prefills 50 items and each
        // one adds percentToAdd / 50.
        int maxPoolItems = this.maxPoolItems*5;
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            GameObject achivementObject = Instantiate<GameObject>(achivementItem);
            achivementObject.transform.SetParent(transform, false);
            achivements.Add(achivementObject.GetComponent<AchivementUI>());
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += (percentToAdd - added);
        }
        yield return new WaitForSeconds(0.001f);
    }

    /// <summary>
    /// Takes the first pooled instance. On an empty list, a new inactive instance is added and then
    /// removed in the same call, so the list stays empty. Prefilled instances keep whatever active
    /// state Instantiate gave them, so the caller sets the active state itself.
    /// </summary>
    public SaleProfileUI getSaleProfileUIObject()
    {
        SaleProfileUI obj = null;
        if (saleProfileUIs.Count > 0)
        {
            obj = saleProfileUIs[0];
        }
        else
        {
            SaleProfileUI newObj = Instantiate<SaleProfileUI>(saleProfileUI);
            newObj.transform.SetParent(transform, false);
            newObj.transform.position = transform.position;
            saleProfileUIs.Add(newObj);
            newObj.gameObject.SetActive(false);
            obj = newObj;
        }
        saleProfileUIs.Remove(obj);
        return obj;
    }

    public Seeds getSeedsObject()
    {
        Seeds obj = null;
        if (seedsItemList.Count > 0)
        {
            obj = seedsItemList[0];
        }
        else
        {
            Seeds newObj = Instantiate<Seeds>(seed);
            newObj.transform.SetParent(transform, false);
            newObj.transform.position = transform.position;
            seedsItemList.Add(newObj);
            newObj.gameObject.SetActive(false);
            obj = newObj;
        }
        seedsItemList.Remove(obj);
        return obj;
    }

    public XPEffect getEffectsObject()
    {
        XPEffect obj = null;
        if (effectItemList.Count > 0)
        {
            obj = effectItemList[0];
        }
        else
        {
            XPEffect newObj = Instantiate<XPEffect>(effect);
            newObj.transform.SetParent(transform, false);
            newObj.transform.position = transform.position;
            effectItemList.Add(newObj);
            newObj.gameObject.SetActive(false);
            obj = newObj;
        }
        effectItemList.Remove(obj);
        return obj;
    }

    public TaskItemUI getTodoTaskObject()
    {
        TaskItemUI obj = null;
        if (taskItemList.Count > 0)
        {
            obj = taskItemList[0];
        }
        else
        {
            GameObject todoTask = Instantiate(TodoTaskItemPrefeb);
            todoTask.transform.SetParent(transform, false);
            todoTask.SetActive(false);
            obj = todoTask.GetComponent<TaskItemUI>();
            taskItemList.Add(obj);
        }
        taskItemList.Remove(obj);
        return obj;
    }

    public Ticker getTickerObject()
    {
        Ticker obj = null;
        if (tickerList.Count > 0)
        {
            obj = tickerList[0];
        }
        else
        {
            obj = Instantiate<Ticker>(ticker);
            obj.transform.SetParent(transform, false);
            obj.gameObject.SetActive(false);
            tickerList.Add(obj);
        }
        tickerList.Remove(obj);
        return obj;
    }

    public AchivementUI getAchivementObject()
    {
        AchivementUI obj = null;
        if (achivements.Count > 0)
        {
            obj = achivements[0];
        }
        else
        {
            GameObject achivementObject = Instantiate(achivementItem);
            achivementObject.transform.SetParent(transform, false);
            achivementObject.SetActive(false);
            obj = achivementObject.GetComponent<AchivementUI>();
            achivements.Add(obj);
        }
        achivements.Remove(obj);
        return obj;
    }

    #region Adding Back

    /// <summary>
    /// Each return deactivates the object and re-parents it here with worldPositionStays false.
    /// Nothing checks whether the object is already in the list, so returning it twice pools it
    /// twice, and a later get could hand it to two callers.
    /// </summary>
    public void addBackToTickerPool(Ticker obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        tickerList.Add(obj);
    }

    public void addBackToTaskPool(TaskItemUI obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        taskItemList.Add(obj);
    }
    public void addBackToAchivemtPool(AchivementUI obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        achivements.Add(obj);
    }

    public void addSeedBackToSeedPool(Seeds obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        seedsItemList.Add(obj);
    }

    public void addSalePRofileUIbacktoPool(SaleProfileUI obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        saleProfileUIs.Add(obj);
    }


    /// <summary>
    /// Returns XPEffect instances to effectItemList, the list getEffectsObject draws from.
    /// </summary>
    public void addEffectBackToSeedPool(XPEffect obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        effectItemList.Add(obj);
    }

    #endregion
}
