/*
 * Clones the Item template under Parent_List and sets Parent_List's height to fit a number of grid
 * rows. CreateOneItem activates each clone, so the template itself may stay inactive.
 */
using UnityEngine;
using UnityEngine.UI;

//列表生成：按模板在列表父节点下克隆子项，并按行数撑开列表
public class UICreateChildren : MonoBehaviour
{
    public GameObject Item;             //子项模板
    public Transform Parent_List;       //列表父节点(带GridLayoutGroup)

    public GameObject CreateOneItem()
    {
        GameObject go = Instantiate(Item) as GameObject;
        // Passing false keeps the template's local layout values under the new parent.
        go.transform.SetParent(Parent_List, false);
        go.SetActive(true);
        return go;
    }

    //按当前子项个数撑开列表
    public void UpdateParentGrid()
    {
        // Counts each child as one row, which fits a one-column grid.
        UpdateParentGrid(Parent_List.childCount);
    }

    //按行数撑开列表
    public void UpdateParentGrid(int rowCount)
    {
        GridLayoutGroup grid = Parent_List.GetComponent<GridLayoutGroup>();
        RectTransform rect = Parent_List as RectTransform;
        if (grid == null || rect == null)
        {
            return;
        }
        // Height is the row count times (cell height plus spacing), and width is kept. Example: 4
        // rows of height 100 with spacing 10 gives 440.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, rowCount * (grid.cellSize.y + grid.spacing.y));
    }
}
