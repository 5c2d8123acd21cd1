/*
 * Builds the stone grid at start: Height + 7 rows by Width columns of prefab instances under this
 * object, each given a random color and its row and column. Row 0 sits at y = 10, and each later
 * row and column steps down and left by HowLongToCreat. ConnectChecker's matching rows are
 * therefore on top, with the extra seven rows below them.
 */
using UnityEngine;

public class CreatStone : MonoBehaviour
{
    public enum COLORTYPE
    {
        Green,
        Yellow,
        Red,
        Blue,
        Black,
        transparent
    }
    public GameObject prefabs_Stone;
    public float HowLongToCreat = 1;
    public int Height;
    public int Width;
    public GameObject[,] stonArray;

    private void Start()
    {
        stonArray = startCreatSton();//初始化石头
    }

    private GameObject[,] startCreatSton()
    {
        var rows = 7+Height;
        var columns = Width;
        GameObject[,] Ston = new GameObject[rows, columns];
        Vector3 startPos = new Vector3(0, 10, 0);
        Vector3 rowStep = new Vector3(0, HowLongToCreat, 0);
        Vector3 columnStep = new Vector3(HowLongToCreat, 0, 0);
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                var ss = Instantiate(prefabs_Stone, startPos, Quaternion.identity, gameObject.transform);
                // Name is the row index then the column index; for example, row 2, column 3 gives
                // "23". ConnectChecker uses it as a group key.
                ss.name = i + "" + j;
                Ston[i, j] = initializationStonColor(ss);
                var a = ss.GetComponent<ItemCollecter>();
                a.m_X = i;
                a.m_Y = j;
                startPos -= columnStep;
            }
            startPos -= rowStep;
            startPos.x = 0;
        }

        return Ston;
    }
    public GameObject initializationStonColor(GameObject go)
    {
        var h = COLORTYPE.Black;
        // Random.Range with int bounds excludes 5, so ran is 0..4 and a new stone is never
        // transparent.
        var ran = Random.Range(0, 5);
        switch (ran)
        {
            case 0:
                h = COLORTYPE.Green;
                break;
            case 1:
                h = COLORTYPE.Yellow;
                break;
            case 2:
                h = COLORTYPE.Red;
                break;
            case 3:
                h = COLORTYPE.Blue;
                break;
            case 4:
                h = COLORTYPE.Black;
                break;
            default:
                break;
        }
        var a = go.GetComponent<ItemCollecter>();
        a.setColorType(h);
        return go;
    }

}
