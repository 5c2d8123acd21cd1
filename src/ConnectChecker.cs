/*
 * Runs the match-and-rise loop on the stone grid built by CreatStone. Space starts findAllBlock
 * while idle, and each pass runs four steps in turn. setBlockNum flood-fills same-colored stones
 * into groups. cleanStoneTest turns every group of four or more transparent and scores it.
 * cleanAllMap resets the marks, and cleanAllSton lets stones from below fill the gaps through
 * moveToUp. The groups dictionary and each stone's addKey and m_isBlock are shared state that must
 * be reset before the next pass, and now keeps Space from starting a second run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConnectChecker : MonoBehaviour
{

    public enum mainState
    {
        calculation,
        idle
    }

    /// <summary>
    /// Grid of cells indexed [row, column], with row 0 on top. Rows past MaxHeight are the extra
    /// rows CreatStone adds below; matching never scans them, but moveToUp pulls stones up from
    /// them.
    /// </summary>
    public GameObject[,] array;
    /// <summary>
    /// Maps a group key (the name of the cell that started a flood fill) to that group's stones.
    /// setBlockNum fills it and cleanAllMap empties it on every pass.
    /// </summary>
    public Dictionary<string, List<GameObject>> groups = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Last row and column index that matching scans, set in Start to Height - 1 and Width - 1; for
    /// example, Height 10 gives rows 0..9.
    /// </summary>
    public int MaxHeight;
    public int MaxWidth;
    public CreatStone m_creatStone;
    public mainState now = mainState.idle;
    /// <summary>
    /// Bursts picked by color in cleanStoneTest: 0 Blue, 1 Green, 2 Red, 3 Black, 4 Yellow.
    /// </summary>
    public GameObject[] effect;
    public Transform takeStonPos;

    // Use this for initialization
    void Start()
    {
        m_creatStone = gameObject.GetComponent<CreatStone>();
        MaxHeight = m_creatStone.Height - 1;
        MaxWidth = m_creatStone.Width - 1;
    }

    // Update is called once per frame
    void Update()
    {
        // CreatStone's Start assigns the grid, so it is polled here until it exists rather than
        // read once.
        if (array == null)
        {
            array = gameObject.GetComponent<CreatStone>().stonArray;
        }
    }
	void FixedUpdate () {
		// The idle check stops Space from starting another findAllBlock over a board that is still
		// being cleared.
		if(Input.GetKeyDown(KeyCode.Space)&&now==mainState.idle){
			StartCoroutine("findAllBlock");
		}
	}

    /// <summary>
    /// Repeats mark, clear, reset and rise passes, pausing 0.8 s after each, until a pass clears
    /// nothing. It then checks once more on the board left after the last rise. If that check finds
    /// a group, it waits on a fresh findAllBlock run; otherwise it returns to idle. cleanAllSton is
    /// started here without being awaited.
    /// </summary>
    public IEnumerator findAllBlock()
    {
        now = mainState.calculation;
        StartCoroutine("cleanAllSton");//转正石
        var clean = true;
        var check = false;
        while (clean)
        {
            setBlockNum();
            clean = cleanStoneTest();
            // Must come before the next setBlockNum, because it clears m_isBlock so the stones can
            // be grouped again.
            cleanAllMap();
            StartCoroutine("cleanAllSton");//转正石
            yield return new WaitForSeconds(0.8f);
        }
        setBlockNum();
        check = cleanStoneTest();
        cleanAllMap();
        if (!check)
        {
            now = mainState.idle;
            yield break;
        }
        // The nested run sets now to calculation again, so idle is only reached once a run ends
        // with a check that clears nothing.
        yield return StartCoroutine("findAllBlock");
    }

    /// <summary>
    /// Walks rows from the last visible one up to row 0. For each transparent cell it shifts that
    /// column up one row through moveToUp, then re-tweens every stone's visual to its cell. The
    /// pause is 0.1 s per row, so 10 rows take about 1 s.
    /// </summary>
    public IEnumerator cleanAllSton()
    {
        for (int j = MaxHeight; j >= 0; j--)
        {
            for (int i = 0; i < MaxWidth + 1; i++)
            {
                ItemCollecter a = array[j, i].GetComponent<ItemCollecter>();
                if (a.m_colorType == CreatStone.COLORTYPE.transparent)//如果是空色
                {
                    moveToUp(a);//换上一行的颜色到此处
                    InitializationAll._instance.InitializationUp("abc");
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// 用area_y去标记
    /// </summary>
    /// <returns></returns>
    public bool setBlockNum()
    {

        // A visible cell that is neither grouped yet nor transparent starts a new group keyed by
        // its own name. Its flood fill marks the whole same-colored region, so the later cells of
        // that region are skipped by this scan.
        for (int i = 0; i < MaxHeight + 1; i++)
        {
            for (int j = 0; j < MaxWidth + 1; j++)
            {
                ItemCollecter item = array[i, j].GetComponent<ItemCollecter>();
                if (!item.m_isBlock && item.m_colorType != CreatStone.COLORTYPE.transparent)
                {
                    // Dictionary.Add throws if the key is already present, which is why
                    // cleanAllMap empties groups between passes. For example, cell "23" (row 2,
                    // column 3) opens group "23".
                    groups.Add(item.gameObject.name, new List<GameObject>());
                    item.addKey = item.gameObject.name;
                    item.findColorWithMe(item.gameObject.name);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Merges same-colored neighbours into the item's group. It needs addKey to be set on item
    /// beforehand, or the groups lookup fails.
    /// </summary>
    public void setBlockNumTest(ItemCollecter item, string key)
    {
        ItemCollecter rItem = null;
        ItemCollecter dItem = null;
        ItemCollecter lItem = null;
        ItemCollecter uItem = null;
        // Right and down are bounded by the last column and row index, left and up by 0, so edge
        // cells only look inward.
        if (item.m_Y < MaxWidth)
        {
            ItemCollecter rItem1 = array[item.m_X, item.m_Y + 1].GetComponent<ItemCollecter>();
            if (rItem1.m_colorType == item.m_colorType)
            {
                rItem = rItem1;
            }

        }
        if (item.m_X < MaxHeight)
        {
            ItemCollecter dItem1 = array[item.m_X + 1, item.m_Y].GetComponent<ItemCollecter>();
            if (dItem1.m_colorType == item.m_colorType)
            {
                dItem = dItem1;
            }

        }
        if (item.m_Y > 0)
        {
            ItemCollecter lItem1 = array[item.m_X, item.m_Y - 1].GetComponent<ItemCollecter>();
            if (lItem1.m_colorType == item.m_colorType)
            {
                lItem = lItem1;
            }

        }
        if (item.m_X > 0)
        {
            ItemCollecter uItem1 = array[item.m_X - 1, item.m_Y].GetComponent<ItemCollecter>();
            if (uItem1.m_colorType == item.m_colorType)
            {
                uItem = uItem1;
            }

        }
        // Merge rule, the same for all four neighbors. An ungrouped neighbor (empty addKey) is
        // appended to item's list. A neighbor in another group has that whole list moved into
        // item's group and relabeled. The old list is cleared, but its key stays in groups holding
        // zero stones, which cleanStoneTest skips.
        if (lItem)
        {
            if (lItem.addKey == "")
            {
                groups[item.addKey].Add(lItem.gameObject);
            }
            else if (lItem.addKey != item.addKey)
            {
                foreach (var aa in groups[lItem.addKey])
                {
                    groups[item.addKey].Add(aa);
                    aa.GetComponent<ItemCollecter>().addKey = item.addKey;
                }
                groups[lItem.addKey].Clear();
            }

        }
        if (rItem)
        {
            if (rItem.addKey == "")
            {
                groups[item.addKey].Add(rItem.gameObject);
            }
            else if (rItem.addKey != item.addKey)
            {
                foreach (var aa in groups[rItem.addKey])
                {
                    groups[item.addKey].Add(aa);
                    aa.GetComponent<ItemCollecter>().addKey = item.addKey;
                }
                groups[rItem.addKey].Clear();
            }

        }
        if (uItem)
        {
            if (uItem.addKey == "")
            {
                groups[item.addKey].Add(uItem.gameObject);
            }
            else if (uItem.addKey != item.addKey)
            {
                foreach (var aa in groups[uItem.addKey])
                {
                    groups[item.addKey].Add(aa);
                    aa.GetComponent<ItemCollecter>().addKey = item.addKey;
                }
                groups[uItem.addKey].Clear();
            }

        }
        if (dItem)
        {
            if (dItem.addKey == "")
            {
                groups[item.addKey].Add(dItem.gameObject);
            }
            else if (dItem.addKey != item.addKey)
            {
                foreach (var aa in groups[dItem.addKey])
                {
                    groups[item.addKey].Add(aa);
                    aa.GetComponent<ItemCollecter>().addKey = item.addKey;
                }
                groups[dItem.addKey].Clear();
            }

        }
        item.m_isBlock = true;
    }
    /// <summary>
    /// Clears groups of more than three stones. Each stone gets a color burst destroyed after 3 s,
    /// turns transparent and has its visual hidden. Returns true if any group was cleared.
    /// </summary>
    public bool cleanStoneTest()
    {
        var clean = false;
        foreach (var item in groups.Keys)
        {
            if (groups[item].Count > 3)
            {
                clean = true;
                foreach (var a in groups[item])
                {
                    GameObject go;
                    switch (a.GetComponent<ItemCollecter>().m_colorType)
                    {
                        case CreatStone.COLORTYPE.Blue:
                            go = Instantiate(effect[0], a.transform.position + new Vector3(0, 0, -3), Quaternion.identity, gameObject.transform.FindChild("Effect"));
                            break;
                        case CreatStone.COLORTYPE.Red:
                            go = Instantiate(effect[2], a.transform.position + new Vector3(0, 0, -3), Quaternion.identity, gameObject.transform.FindChild("Effect"));
                            break;
                        case CreatStone.COLORTYPE.Yellow:
                            go = Instantiate(effect[4], a.transform.position + new Vector3(0, 0, -3), Quaternion.identity, gameObject.transform.FindChild("Effect"));
                            break;
                        case CreatStone.COLORTYPE.Green:
                            go = Instantiate(effect[1], a.transform.position + new Vector3(0, 0, -3), Quaternion.identity, gameObject.transform.FindChild("Effect"));
                            break;
                        case CreatStone.COLORTYPE.Black:
                            go = Instantiate(effect[3], a.transform.position + new Vector3(0, 0, -3), Quaternion.identity, gameObject.transform.FindChild("Effect"));
                            break;
                        default:
                            // The one remaining enum value, transparent, gets the Black burst
                            // placed at (10, 10, 10) instead of over the stone.
                            go = Instantiate(effect[3], new Vector3(10,10,10), Quaternion.identity, gameObject.transform.FindChild("Effect"));
                            break;
                    }
                    Destroy(go, 3f);
                    a.GetComponent<ItemCollecter>().m_colorType = CreatStone.COLORTYPE.transparent;
                    a.transform.FindChild("StoneTween").GetComponent<ItemView>().initializationColor();
                    // Groups of six or more add 0.2 to the spirit slider once per stone, so a
                    // group of six adds six times.
                    if (groups[item].Count > 5)
                    {
                        GameUI._instance.setSpiritAdd();
                    }
                    AudioManager._instance.playNow();
                    // Score is added per stone with integer division. A group of 4 gives 1/2 + 1 =
                    // 1 each, 4 in total; 6 gives 3/2 + 1 = 2 each, 12 in total; 7 gives 3 each,
                    // 21 in total.
                    GameUI._instance.setScores((groups[item].Count - 3)/2 + 1);
                }
            }
        }
        return clean;
    }
    /// <summary>
    /// 清除map
    /// </summary>
    private void cleanAllMap()
    {
        // Resets the marks only for stones listed in groups; the dictionary is then emptied so
        // setBlockNum can add the same keys again.
        foreach (var item in groups.Keys)
        {
            foreach (var item2 in groups[item])
            {
                var b = item2.GetComponent<ItemCollecter>();
                b.addKey = "";
                b.m_isBlock = false;
            }
        }
        groups.Clear();
    }
    /// <summary>
    /// Shifts one column up a row, from head down to the bottom row. Each lower cell's color is
    /// copied into the cell above, and its StoneTween visual is reparented there. The head's old
    /// visual wraps to the bottom cell, is placed at (1, 1, 1), and the bottom cell gets a new
    /// random color. Returns the head's color from before the shift. The bound MaxHeight + 8 equals
    /// Height + 7, CreatStone's row count, so Height 10 with the head at row 4 collects rows 4..16.
    /// </summary>
    public CreatStone.COLORTYPE moveToUp(ItemCollecter head)
    {
        var headItem = array[head.m_X, head.m_Y].GetComponent<ItemCollecter>();
        List<ItemCollecter> AllItems = new List<ItemCollecter>();
        for (int k = head.m_X; k < MaxHeight + 8; k++)
        {
            AllItems.Add(array[k, head.m_Y].GetComponent<ItemCollecter>());
        }
        var ret = headItem.m_colorType;
        for (int i = 1; i < AllItems.Count; i++)
        {
            var item = AllItems[i];
            // item.m_X - 1 is the row above. Starting at i = 1 makes the head only a target, so
            // its old color survives only in ret.
            array[item.m_X - 1, item.m_Y].GetComponent<ItemCollecter>().m_colorType = item.m_colorType;
            var tras = item.gameObject.transform.FindChild("StoneTween");
            var map = array[item.m_X - 1, item.m_Y].transform;
            tras.parent = map;
        }
        headItem.transform.FindChild("StoneTween").parent = AllItems[AllItems.Count - 1].gameObject.transform;
        AllItems[AllItems.Count - 1].gameObject.transform.FindChild("StoneTween").position = new Vector3(1, 1, 1);
        m_creatStone.initializationStonColor(AllItems[AllItems.Count - 1].gameObject);
        return ret;
    }
    /// <summary>
    /// Reverse shift. Walking from the next-to-last cell up to the head, each color is copied one
    /// row down and its visual reparented there. The bottom cell's visual wraps to the head, which
    /// takes colorType, and the bottom row's previous color is dropped.
    /// </summary>
    public void moveToDown(ItemCollecter head, CreatStone.COLORTYPE colorType)
    {
        var headItem = array[head.m_X, head.m_Y].GetComponent<ItemCollecter>();
        List<ItemCollecter> AllItems = new List<ItemCollecter>();
        for (int k = head.m_X; k < MaxHeight + 8; k++)
        {
            AllItems.Add(array[k, head.m_Y].GetComponent<ItemCollecter>());
        }
        for (int i = AllItems.Count - 2; i >= 0; i--)
        {
            var item = AllItems[i];
            array[item.m_X + 1, head.m_Y].GetComponent<ItemCollecter>().m_colorType = item.m_colorType;
            var tras = item.gameObject.transform.FindChild("StoneTween");
            var map = array[item.m_X + 1, head.m_Y].transform;
            tras.parent = map;
        }
        Transform tra = AllItems[AllItems.Count - 1].transform.FindChild("StoneTween");
        headItem.m_colorType = colorType;
        tra.parent = headItem.gameObject.transform;
    }
    /// <summary>
    /// Adds one to m_blocksNum for each same-colored neighbor, on top of what it already held. It
    /// then sets item and those neighbors to the largest count among them, with a minimum of 1. For
    /// example, an item at 1 with two matches becomes 3, and a matching neighbor holding 4 lifts
    /// all three to 4.
    /// </summary>
    public void setBlockNumItem(ItemCollecter item)
    {
        ItemCollecter rItem = null;
        ItemCollecter dItem = null;
        ItemCollecter lItem = null;
        ItemCollecter uItem = null;
        if (item.m_Y < MaxWidth)
        {
            var checkItem = array[item.m_X, item.m_Y + 1].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == item.m_colorType)
            {
                item.m_blocksNum++;
                rItem = checkItem;
            }

        }
        if (item.m_X < MaxHeight)
        {
            var checkItem = array[item.m_X + 1, item.m_Y].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == item.m_colorType)
            {
                item.m_blocksNum++;
                dItem = checkItem;
            }
        }
        if (item.m_Y > 0)
        {
            var checkItem = array[item.m_X, item.m_Y - 1].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == item.m_colorType)
            {
                item.m_blocksNum++;
                lItem = checkItem;
            }

        }
        if (item.m_X > 0)
        {
            var checkItem = array[item.m_X - 1, item.m_Y].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == item.m_colorType)
            {
                item.m_blocksNum++;
                uItem = checkItem;
            }

        }
        int maxBlockNum = 1;
        if (lItem)
        {
            if (lItem.m_blocksNum > maxBlockNum)
                maxBlockNum = lItem.m_blocksNum;

        }
        if (rItem)
        {
            if (rItem.m_blocksNum > maxBlockNum)
                maxBlockNum = rItem.m_blocksNum;

        }
        if (uItem)
        {
            if (uItem.m_blocksNum > maxBlockNum)
                maxBlockNum = uItem.m_blocksNum;

        }
        if (dItem)
        {
            if (dItem.m_blocksNum > maxBlockNum)
                maxBlockNum = dItem.m_blocksNum;

        }
        if (item.m_blocksNum > maxBlockNum)
        {
            maxBlockNum = item.m_blocksNum;
        }
        item.m_blocksNum = maxBlockNum;
        if (lItem)
        {
            lItem.m_blocksNum = maxBlockNum;
        }
        if (rItem)
        {
            rItem.m_blocksNum = maxBlockNum;
        }
        if (uItem)
        {
            uItem.m_blocksNum = maxBlockNum;
        }
        if (dItem)
        {
            dItem.m_blocksNum = maxBlockNum;
        }
    }
    
}
