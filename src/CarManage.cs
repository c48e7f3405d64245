using UnityEngine;




public class CarManage : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

   //回到主界面的方法
    public void BacktoHome()
    {
        // Returns along the page stack rather than loading the home page by name.
        BackButtonScript.Back();
    }
}
