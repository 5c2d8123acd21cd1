/*
 * Re-syncs every object tagged Ston after the grid shifts. Each one's StoneTween visual is moved
 * to its current parent cell, 2 units along negative z, and recolored from that cell.
 * InitializationUp and InitializationDown have identical bodies.
 */
using UnityEngine;

public class InitializationAll : MonoBehaviour
{
    public static InitializationAll _instance;//单例
    private GameObject[] ston;//初始化所有石头

    private void Awake()
    {
        _instance = this;
    }
    
    public void InitializationUp(string name)
    {
        // The tagged objects are looked up again on every call, so the list reflects the scene at
        // that moment.
        ston = GameObject.FindGameObjectsWithTag("Ston");
        for (int i =0;i < ston.Length; i++)
        {
            // Only a cell whose name equals the argument snaps there at once; every other cell's
            // visual tweens over 0.7 s.
            if (ston[i].name == name)
            {
                var control = ston[i].transform.FindChild("StoneTween").GetComponent<ItemView>();
                Debug.Log(ston[i].name);
                control.restPos();
                control.initializationColor();
            }
            else
            {
                var control = ston[i].transform.FindChild("StoneTween").GetComponent<ItemView>();
                control.movrToParent();
                control.initializationColor();
            }
        }
    }
    public void InitializationDown(string name)
    {
        ston = GameObject.FindGameObjectsWithTag("Ston");
        for (int i = 0; i < ston.Length; i++)
        {
            if (ston[i].name == name)
            {
                var control = ston[i].transform.FindChild("StoneTween").GetComponent<ItemView>();
                Debug.Log(ston[i].name);
                control.restPos();
                control.initializationColor();
            }
            else
            {
                var control = ston[i].transform.FindChild("StoneTween").GetComponent<ItemView>();
                control.movrToParent();
                control.initializationColor();
            }
        }
    }
}
