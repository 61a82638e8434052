/*
 * Drives one upgrade button. UpgradePopulator hands it an UpgradeObject to show the name and
 * price, and pressing it asks GameManager.instance to buy that upgrade.
 */
using TMPro;
using UnityEngine;

public class UpgradeItem : MonoBehaviour
{

    [SerializeField] private UpgradeObject upgradeObject;
    [SerializeField] private TMP_Text upgradeName;
    [SerializeField] private TMP_Text priceText;
    public void SetUpgradeObject(UpgradeObject newUpgradeObject)
    {
        upgradeObject = newUpgradeObject;
        upgradeName.text = upgradeObject.upgradeName;
        priceText.text = upgradeObject.upgradePrice.ToString();
    }

    /// <summary>
    /// The purchase can fail if there are too few clicks, but this log line runs either way.
    /// </summary>
    public void BuyUpgrade()
    {
        GameManager.instance.buyUpgrade(upgradeObject);
        Debug.Log("Ostettu");
    }
    
    
}
