/*
 * Spawns one icon per collected product at the pickup point and starts a coroutine for each. The
 * coroutine moves the icon toward the inventory button's position, read once when Fill starts, and
 * then destroys the icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows gifted products being collected: an icon of each product flies from where it was picked
/// up to the inventory button and disappears there.
/// </summary>
public class ItemsAddeerCollectItem : Singleton<ItemsAddeerCollectItem>
{
    public SpriteRenderer iconPrefab;
    public float speed = 6f;

    public void Fill(Transform from, List<ProductInfo> products)
    {
        Vector3 target = Singleton<InvetoryView>.Instance.transform.position;
        for (int i = 0; i < products.Count; i++)
        {
            SpriteRenderer icon = iconPrefab != null ? Instantiate(iconPrefab) : new GameObject("CollectedItem").AddComponent<SpriteRenderer>();
            icon.gameObject.SetActive(true);
            if (LoadAllAssets.Instance != null)
            {
                icon.sprite = LoadAllAssets.GetProductIcon((PRODUCT_IDS)products[i].Id);
            }
            icon.transform.position = from.position;
            // Staggers departures by 0.1 seconds per item, so the third icon (i = 2) waits 0.2
            // seconds.
            StartCoroutine(Fly(icon.transform, target, i * 0.1f));
        }
    }

    IEnumerator Fly(Transform icon, Vector3 target, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The null check ends the loop if the icon was destroyed elsewhere. MoveTowards lands
        // exactly on the target, so the equality test ends the loop.
        while (icon != null && icon.position != target)
        {
            icon.position = Vector3.MoveTowards(icon.position, target, speed * Time.deltaTime);
            yield return null;
        }
        if (icon != null)
        {
            Destroy(icon.gameObject);
        }
    }
}
