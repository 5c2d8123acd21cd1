/*
 * Per-cell state for the stone grid: its color, its row (m_X) and column (m_Y), and the group key,
 * visited flag and count that ConnectChecker uses while matching. The visual is a child named
 * StoneTween whose ItemView reads the color from here, so setColorType refreshes it after each
 * change. findColorWithMe is the recursive flood fill behind ConnectChecker.setBlockNum.
 */
using UnityEngine;

public class ItemCollecter : MonoBehaviour
{
    private Renderer m_renderer;
    public Material m_Material;
    private ConnectChecker m_connectChecker;
    private CreatStone m_creatStone;
    public CreatStone.COLORTYPE m_colorType;
    public GameObject[,] array;
    public string addKey = "";
    public bool m_isBlock = false;
    public int m_X = 0;
    public int m_Y = 0;
    public int m_blocksNum = 1;

    private void Awake()
    {
        m_renderer = gameObject.GetComponent<Renderer>();
        m_connectChecker = GameObject.Find("Manager").GetComponent<ConnectChecker>();
        m_creatStone = GameObject.Find("Manager").GetComponent<CreatStone>();
        m_Material = m_renderer.material;
    }

    private void Update()
    {
        // CreatStone.Start assigns the grid only after every cell has been instantiated, so the
        // grid is fetched here once it exists.
        if (array == null)
        {
            array = m_connectChecker.GetComponent<CreatStone>().stonArray;
        }
    }

    public void setColorType(CreatStone.COLORTYPE itemColorType)
    {
        m_colorType = itemColorType;
        gameObject.transform.FindChild("StoneTween").GetComponent<ItemView>().initializationColor();
    }
    public void creatNewSton()
    {
        m_creatStone.initializationStonColor(gameObject);
    }
    /// <summary>
    /// 用于往key中添加色石
    /// </summary>
    /// <param name="key"></param>
    public void findColorWithMe(string key)
    {
        ItemCollecter rItem = null;
        ItemCollecter dItem = null;
        ItemCollecter lItem = null;
        ItemCollecter uItem = null;
        // Bounds come from ConnectChecker's last visible row and column, so the extra rows below
        // never join a group.
        if (m_Y < m_connectChecker.MaxWidth)
        {
            var checkItem = array[m_X, m_Y + 1].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == m_colorType)
            {
                rItem = checkItem;
            }
        }
        if (m_X < m_connectChecker.MaxHeight)
        {
            var checkItem = array[m_X + 1, m_Y].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == m_colorType)
            {
                uItem = checkItem;
            }
        }
        if (m_Y > 0)
        {
            var checkItem = array[m_X, m_Y - 1].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == m_colorType)
            {
                lItem = checkItem;
            }
        }
        if (m_X > 0)
        {
            var checkItem = array[m_X - 1, m_Y].GetComponent<ItemCollecter>();
            if (checkItem.m_colorType == m_colorType)
            {
                dItem = checkItem;
            }
        }
        // The cell is added and marked before recursing, so neighbors reached later do not come
        // back to it. groups[key] must already exist, or the indexer throws.
        m_connectChecker.groups[key].Add(gameObject);
        addKey = key;
        m_isBlock = true;
        // m_isBlock is read just before each call, so a neighbor already claimed by an earlier
        // branch is skipped. Recursion depth can reach the size of the group.
        if (lItem && (!lItem.m_isBlock))
        {
            lItem.findColorWithMe(key);
        }
        if (rItem && (!rItem.m_isBlock))
        {
            rItem.findColorWithMe(key);
        }
        if (uItem && !uItem.m_isBlock)
        {
            uItem.findColorWithMe(key);
        }
        if (dItem && (!dItem.m_isBlock))
        {
            dItem.findColorWithMe(key);
        }
    }
}
