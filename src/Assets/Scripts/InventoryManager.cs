using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Skin row (BattleSkinItem with a Button)
    /// </summary>
    public GameObject SkinPrefab;
    /// <summary>
    /// Shine over knives and gloves (ShiningItem)
    /// </summary>
    public GameObject ShinePrefab;
    public Transform ItemsTransform;
    private readonly List<GameObject> shines = new List<GameObject>();

    /// <summary>
    /// Show every skin, count rows a frame
    /// </summary>
    public void LoadSkins(int count, List<int> items)
    {
        StartCoroutine(LoadSkinsRoutine(count, new List<int>(items)));
    }

    private IEnumerator LoadSkinsRoutine(int count, List<int> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i > 0 && i % count == 0)
                yield return null;
            AddSkin(items[i]);
        }
    }

    private void AddSkin(int id)
    {
        GameObject row = Instantiate(SkinPrefab, ItemsTransform);
        BattleSkinItem skinItem = row.GetComponent<BattleSkinItem>();
        skinItem.SetItem(id);

        Item item = GlobalControl.Instance.db.GetItem(id);
        if (item.weapon_type == "Knife" || item.weapon_type == "Glove")
        {
            shines.Add(Instantiate(ShinePrefab, skinItem.SkinBG.transform));
        }
        row.GetComponent<Button>().onClick.AddListener(() => SellSkin(row, item));
    }

    private void SellSkin(GameObject row, Item item)
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.MoneySound);
        GlobalControl.Instance.SellItem(item, true);
        GlobalControl.Instance.SavePlayer();
        GlobalControl.Instance.SaveAll();
        Destroy(row);
    }

    public void KillShine()
    {
        foreach (GameObject shine in shines)
        {
            Destroy(shine);
        }
        shines.Clear();
    }

    public void RemoveAllItems()
    {
        StopAllCoroutines();
        foreach (Transform child in ItemsTransform)
        {
            Destroy(child.gameObject);
        }
    }
}
