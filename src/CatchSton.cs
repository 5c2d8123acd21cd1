using UnityEngine;

/// <summary>
/// The stone carried in the robot's hands. Transparent means the hands are empty; any other colour
/// shows the renderer in that colour, as ItemView.initializationColor does for the board.
/// </summary>
public class CatchSton : MonoBehaviour
{
    private Renderer m_renderer;
    private CreatStone.COLORTYPE m_colorType = CreatStone.COLORTYPE.transparent;

    public CreatStone.COLORTYPE ColorType
    {
        get { return m_colorType; }
        set
        {
            m_colorType = value;
            m_renderer.enabled = true;
            switch (m_colorType)
            {
                case CreatStone.COLORTYPE.Blue:
                    m_renderer.material.color = Color.blue;
                    break;
                case CreatStone.COLORTYPE.Red:
                    m_renderer.material.color = Color.red;
                    break;
                case CreatStone.COLORTYPE.Yellow:
                    m_renderer.material.color = Color.yellow;
                    break;
                case CreatStone.COLORTYPE.Green:
                    m_renderer.material.color = Color.green;
                    break;
                case CreatStone.COLORTYPE.Black:
                    m_renderer.material.color = Color.black;
                    break;
                case CreatStone.COLORTYPE.transparent:
                    m_renderer.enabled = false;
                    break;
            }
        }
    }

    private void Awake()
    {
        m_renderer = gameObject.GetComponent<Renderer>();
        ColorType = CreatStone.COLORTYPE.transparent;
    }

    public void ResetColor()
    {
        ColorType = CreatStone.COLORTYPE.transparent;
    }
}
