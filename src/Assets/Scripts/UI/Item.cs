/*
 * A grid cell holding one stack. resourceObj is the object, countTxt holds the count as text,
 * completeImg's fill is the completeness from 0 to 1, and isLock marks a closed cell. Each
 * ResetGridItem overload ends in the five-argument one, which sets all of these together. A cell
 * saves as ID,count,completeness and loads back through ResetGridItem(string). Dropping one cell
 * on another stacks the same stackable object up to its StackCount or swaps the two cells, after
 * which the backpack's use data is recomputed.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DRADELIX;

/// <summary>
/// 格子：背包、仓库、装备等存放物品的单元
/// 存档格式 "ID,数量,完整度"
/// </summary>
public class Item : MonoBehaviour, IDropHandler
{
    public GameObject resourceObj;
    public Image showImg;
    public Text countTxt;
    public Image completeImg;
    [Tooltip("可以拖动物品到其它格子")]
    public bool isDragDrop;

    /// <summary>
    /// Set only by the five-argument ResetGridItem (as !isOpen) and by ResetGridItemLock, which
    /// closes the cell but keeps its contents.
    /// </summary>
    bool isLock;

    public bool IsLock()
    {
        return isLock;
    }

    /// <summary>
    /// 清空格子，true 打开，false 关闭
    /// </summary>
    public void ResetGridItem(bool isOpen)
    {
        // Clears the cell: no sprite, empty count text, no object and a fill of 0.
        ResetGridItem(isOpen, null, string.Empty, null, 0f);
    }

    /// <summary>
    /// 关闭格子，保留物品（背包多余的物品）
    /// </summary>
    public void ResetGridItemLock()
    {
        isLock = true;
    }

    /// <summary>
    /// 根据存档数据设置格子，空数据不改变格子
    /// </summary>
    public void ResetGridItem(string savedData)
    {
        // Empty data leaves the cell as it is rather than clearing it. Data such as ID,3,0.5 is
        // parsed with the invariant culture and becomes count text 3 and a fill of 0.5.
        if (savedData == string.Empty)
        {
            return;
        }
        string[] data = savedData.Split(',');
        GameObject obj = BaseObjectManager.Instance.GetResourceByName(data[0]);
        ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, float.Parse(data[1], CultureInfo.InvariantCulture).ToString(), obj, float.Parse(data[2], CultureInfo.InvariantCulture));
    }

    public void ResetGridItem(Item item)
    {
        if (item.resourceObj == null)
        {
            ResetGridItem(true);
            return;
        }
        // The count text is parsed with the current culture, the same culture in which ToString
        // wrote it.
        ResetGridItem(item, float.Parse(item.countTxt.text));
    }

    public void ResetGridItem(Item item, float count)
    {
        ResetGridItem(true, item.showImg.sprite, count.ToString(), item.resourceObj, item.completeImg.fillAmount);
    }

    public void ResetGridItem(bool isOpen, Sprite sprite, string count, GameObject obj, float complete)
    {
        // The sprite and fill images show only with an object; the count text is set as given
        // either way.
        isLock = !isOpen;
        resourceObj = obj;
        showImg.sprite = sprite;
        showImg.enabled = obj != null;
        countTxt.text = count;
        completeImg.fillAmount = complete;
        completeImg.enabled = obj != null;
    }

    /// <summary>
    /// 损耗完整度（百分比），为零时物品损坏
    /// </summary>
    public void ReduceItemComplete(float lossPercent)
    {
        if (resourceObj == null)
        {
            return;
        }
        // Loss is in percent: 10 takes 0.1 off the fill. At 0 or below, the broken prompt names
        // the object in the UI language, and the cell is cleared but left open.
        completeImg.fillAmount -= lossPercent / 100.0f;
        if (completeImg.fillAmount <= 0)
        {
            BaseObject baseObject = resourceObj.GetComponent<BaseObject>();
            if (LocalizationManager.instance.IsChinese())
            {
                UI_GameCanvas.controller.OnOpenBrokenPrompt(baseObject.NameCN + "损坏了");
            }
            else
            {
                UI_GameCanvas.controller.OnOpenBrokenPrompt(baseObject.NameEN + " is broken");
            }
            ResetGridItem(true);
        }
    }

    public string GetItemFormatData()
    {
        if (resourceObj == null)
        {
            // An empty cell saves as an empty string, which ResetGridItem(string) skips on load.
            return string.Empty;
        }
        // The count is read in the current culture and written in the invariant one, like the
        // fill, so a comma culture still saves 3 and 0.5, not 0,5.
        return resourceObj.GetComponent<BaseObject>().ID + "," + float.Parse(countTxt.text).ToString(CultureInfo.InvariantCulture) + "," + completeImg.fillAmount.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 交换两个格子的物品
    /// </summary>
    public void Exchange(Item other)
    {
        // This cell's contents are copied first because ResetGridItem(other) overwrites them. Both
        // cells end open, whatever their lock was.
        GameObject obj = resourceObj;
        Sprite sprite = showImg.sprite;
        string count = countTxt.text;
        float complete = completeImg.fillAmount;
        ResetGridItem(other);
        if (obj != null)
        {
            other.ResetGridItem(true, sprite, count, obj, complete);
        }
        else
        {
            other.ResetGridItem(true);
        }
    }

    /// <summary>
    /// 拖动物品到这个格子：相同可堆叠的物品叠加，否则交换；关闭的格子不接受
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        Item from = eventData.pointerDrag.GetComponent<Item>();
        // Ignored when the dragged object has no Item, when it is this cell, when either cell is
        // not draggable or is closed, or when the source is empty.
        if (from == null || from == this || !isDragDrop || !from.isDragDrop || isLock || from.isLock || from.resourceObj == null)
        {
            return;
        }
        BaseObject baseObject = from.resourceObj.GetComponent<BaseObject>();
        if (resourceObj != null && baseObject.IsStack && resourceObj.GetComponent<BaseObject>().ID == baseObject.ID)
        {
            float haveCount = float.Parse(countTxt.text);
            float fromCount = float.Parse(from.countTxt.text);
            // With StackCount 20, 15 here and 10 dragged, 5 move: this cell ends at 20 and the
            // source keeps 5.
            float moveCount = Mathf.Clamp(fromCount, 0, baseObject.StackCount - haveCount);
            ResetGridItem(this, haveCount + moveCount);
            // The source is cleared once all of it has moved.
            if (fromCount - moveCount > 0)
            {
                from.ResetGridItem(from, fromCount - moveCount);
            }
            else
            {
                from.ResetGridItem(true);
            }
        }
        else
        {
            // Different objects, a non-stackable object or an empty target swap places.
            Exchange(from);
        }
        UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
    }
}
