/*
 * Editor-created asset describing one upgrade: its name, price, sprite and type, read by menu
 * items and GameManager.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/UpgradeObject", order = 1)]
public class UpgradeObject : ScriptableObject
{
    public string upgradeName;
    public Sprite sprite;
    public int upgradePrice;
    
    public UpgradeType upgradeType;

    public UpgradeObject previousUpgrade;

}

public enum UpgradeType{
    Ship,
    Float,
    Bgm,
    UNDEFINED,
}
