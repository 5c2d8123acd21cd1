/*
 * Holds the score label, the spirit slider and the end screen, and other code reaches it through
 * the static _instance set in Awake. The score exists only as the label's text, so setScores
 * parses it and writes the sum back. gameOver returns early if the Robot player is already over.
 * Otherwise it records the score in a three-place high-score table in PlayerPrefs and shows the
 * end screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour {
    private Transform m_transform;
    private UILabel FenShu;
    public static GameUI _instance;
    private UISlider spirit;
    private GameObject closeBTN;
    private GameObject gameUI;
    private GameObject endUI;
    private GameObject resetBTN;
    
    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        closeBTN = GameObject.Find("Close");
        gameUI = GameObject.Find("GameUI");
        endUI = GameObject.Find("EndUI");
        resetBTN = GameObject.Find("ResetBTN");
        m_transform = gameObject.GetComponent<Transform>();
        spirit = GameObject.Find("HealthSlider").GetComponent<UISlider>();
        FenShu = GameObject.Find("FenShu").GetComponent<UILabel>();
        FenShu.text = "0";
        UIEventListener.Get(resetBTN).onClick = endBtn;
        UIEventListener.Get(closeBTN).onClick = onCloseClick;
        endUI.SetActive(false);
    }
    /// <summary>
    /// 点击关闭按钮后结束游戏
    /// </summary>
    /// <param name="go"></param>
    public void onCloseClick(GameObject go)
    {
        gameOver();
    }
    public void setScores(int fenshu)
    {
        var aa = int.Parse(FenShu.text);
        FenShu.text = (aa + fenshu).ToString();
    }
    public void setSpiritValue()
    {
        if (spirit.value > 0)
        {
            // Each call drains 0.08, and the first call made once the value is no longer above 0
            // ends the game.
            spirit.value -= 0.08f;
        }
        else
        {
            gameOver();
        }
    }
    public void setSpiritAdd()
    {
        spirit.value += 0.2f;
    }
    public void endBtn(GameObject go)
    {
        SceneManager.LoadScene("Demo02");
    }
    public void gameOver()
    {
        Player player = GameObject.Find("Robot").GetComponent<Player>();
        if (player.gameTime == Player.GameTime.gameOver)
        {
            return;
        }
        int tempFenshu = int.Parse(FenShu.text);
        Debug.Log(tempFenshu);
        // Missing keys read as 0, and a new score pushes lower places down. For example, stored
        // 50, 30, 10 and a score of 40 become 50, 40, 30.
        if (PlayerPrefs.GetInt("one") < tempFenshu)
        {
            PlayerPrefs.SetInt("three",PlayerPrefs.GetInt("two"));
            PlayerPrefs.SetInt("two", PlayerPrefs.GetInt("one"));
            PlayerPrefs.SetInt("one", tempFenshu);
        }
        else if(PlayerPrefs.GetInt("two") < tempFenshu)
        {
            PlayerPrefs.SetInt("three", PlayerPrefs.GetInt("two"));
            PlayerPrefs.SetInt("two", tempFenshu);
        }
        else if (PlayerPrefs.GetInt("three") < tempFenshu)
        {
            PlayerPrefs.SetInt("three", tempFenshu);
        }
        player.setGameTime();
        endUI.SetActive(true);
    }
}
