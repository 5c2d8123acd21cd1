/*
 * Draws one stone as the StoneTween child of a grid cell, taking its color from the ItemCollecter
 * on its parent. ConnectChecker reparents these visuals when a column shifts. initializationColor
 * and the move methods read the parent at call time, so a visual follows the cell that now holds
 * it and takes that cell's color.
 */
using UnityEngine;

public class ItemView : MonoBehaviour {
    private Renderer m_renderer;
    public Material m_Material;
    private ConnectChecker m_connectChecker;
    private CreatStone m_creatStone;
    public CreatStone.COLORTYPE parent_colorType;
    public GameObject[] biankuang;//0  上 1右 2下 3左

    private void Awake()
    {
        m_renderer = gameObject.GetComponent<Renderer>();
        m_connectChecker = GameObject.Find("Manager").GetComponent<ConnectChecker>();
        m_creatStone = GameObject.Find("Manager").GetComponent<CreatStone>();
        m_Material = m_renderer.material;
    }

    public void initializationColor()
    {
        // Re-enabled first, so a visual hidden as transparent shows again once its cell gets a
        // real color.
        gameObject.GetComponent<Renderer>().enabled = true;
        parent_colorType = gameObject.transform.parent.GetComponent<ItemCollecter>().m_colorType;
        switch (parent_colorType)
        {
            case CreatStone.COLORTYPE.Blue:
                m_Material.color = Color.blue;
                break;
            case CreatStone.COLORTYPE.Red:
                m_Material.color = Color.red;
                break;
            case CreatStone.COLORTYPE.Yellow:
                m_Material.color = Color.yellow;
                break;
            case CreatStone.COLORTYPE.Green:
                m_Material.color = Color.green;
                break;
            case CreatStone.COLORTYPE.Black:
                m_Material.color = Color.black;
                break;
            case CreatStone.COLORTYPE.transparent:
                gameObject.GetComponent<Renderer>().enabled = false;
                break;
            default:
                break;
        }
    }
    public void BKChange(Color color)
    {
        for (int i = 0; i < biankuang.Length; i++)
        {
            biankuang[i].GetComponent<Renderer>().material.color = color;
        }
    }
    public void BKEnable(bool isAbled)
    {
        for (int i = 0; i < biankuang.Length; i++)
        {
            biankuang[i].GetComponent<Renderer>().enabled = isAbled;
        }
    }
    public void movrToParent()
    {
        // Tweens to the parent cell over 0.7 s, 2 units along negative z. restPos uses the same
        // target with zero duration, so it snaps.
        iTween.MoveTo(gameObject, transform.parent.position + new Vector3(0, 0, -2), 0.7f);
    }
    public void restPos()
    {
        iTween.MoveTo(gameObject, transform.parent.position + new Vector3(0, 0, -2), 0.00f);
    }
}
