/*
 * Fills the upgrade menu with item buttons built from a serialized list of upgrades.
 */
using System.Collections.Generic;
using UnityEngine;


public class UpgradePopulator : MonoBehaviour
{
    [SerializeField] private List<UpgradeObject> upgradeList;
    [SerializeField] private GameObject upgradePrefab;
    [SerializeField] private GameObject upgradeContainer;
    public void PopulateUpgrades()
    {
        // Always builds exactly three items from the first three list entries, so the list needs
        // at least three or indexing throws.
        for (int i = 0; i < 3; i++)
        {
            GameObject item = Instantiate(upgradePrefab, upgradeContainer.transform);
            item.GetComponent<UpgradeItem>().SetUpgradeObject(upgradeList[i]);
        }
        
    }
}
