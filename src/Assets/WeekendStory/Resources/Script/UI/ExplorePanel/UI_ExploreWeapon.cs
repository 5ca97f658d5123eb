/*
 * Shows one weapon slot on the exploration screen: the icon, the durability fill and, when a
 * bullet label is assigned, the backpack's count of that weapon's bullet. SetWeaponShow refreshes
 * the slot from an equipped Item on each opening, and UseWeapon lowers ammo and durability.
 * OnUseChangeClick stores the toggle state so the next opening restores the same choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ExploreWeapon : MonoBehaviour
{
    public Toggle weaponToggle;
    public Image weaponShowImg;
    public Image weaponCompleteImg;
    public Text weaponBulletCountTxt;
    
    float bulletCount;

    /// <summary>
    /// The toggle choice is restored only when the slot holds a weapon; an empty slot forces the
    /// toggle off.
    /// </summary>
    bool isUseLastExplore;

    public void SetWeaponShow(Item item)
    {
        if (item.resourceObj != null)
        {
            weaponToggle.isOn = isUseLastExplore;

            weaponShowImg.enabled = true;
            weaponShowImg.sprite = item.showImg.sprite;
            weaponCompleteImg.enabled = true;
            weaponCompleteImg.fillAmount = item.completeImg.fillAmount;

            if (weaponBulletCountTxt)
            {
                GameObject bullet = item.resourceObj.GetComponent<Weapon>().weaponData.Bullet;
                bulletCount = UI_GameCanvas.controller.BackpackPanel.GetItemsRescoureCount(bullet.GetComponent<BaseObject>().ID);
                weaponBulletCountTxt.text = bulletCount.ToString();
            }
        }
        else
        {
            weaponToggle.isOn = false;

            weaponShowImg.enabled = false;
            weaponCompleteImg.enabled = false;
            if (weaponBulletCountTxt)
            {
                weaponBulletCountTxt.text = string.Empty;
            }
        }
    }
    public void UseWeapon(float lossComplete)
    {
        if (weaponBulletCountTxt)
        {
            bulletCount--;
            weaponBulletCountTxt.text = bulletCount.ToString();
        }
        // lossComplete is a percentage. A fill of 0.3 with a loss of 50 drops to -0.2, which hides
        // the icon, the fill and the ammo text.
        weaponCompleteImg.fillAmount -= lossComplete / 100.0f;
        if (weaponCompleteImg.fillAmount <= 0)
        {
            weaponShowImg.enabled = false;
            weaponCompleteImg.enabled = false;
            if (weaponBulletCountTxt)
            {
                weaponBulletCountTxt.text = string.Empty;
            }
        }
        else
        {
            weaponShowImg.enabled = true;
            weaponCompleteImg.enabled = true;
        }
    }

    public void OnUseChangeClick()
    {
        isUseLastExplore = weaponToggle.isOn;
    }
}
