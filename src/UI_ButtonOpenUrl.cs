/*
 * Opens the store page that suits the platform when the attached GUI_Button is clicked.
 */
using UnityEngine;

[RequireComponent(typeof(GUI_Button))]
public class UI_ButtonOpenUrl : MonoBehaviour
{
    //谷歌商店地址
    public string googlePlayUrl;
    //apple商店地址
    public string appStoreUrl;
    //界面按钮
    public GUI_Button button;

    void Start()
    {
        //监听一个按钮监听事件
        button.SetNewListener(button_OnClick);
    }

    //打开对应商店地址
    void button_OnClick(GameObject go)
    {
        // Only Android and iPhone open a link. Other platforms ignore the click.
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(googlePlayUrl);
        }
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(appStoreUrl);
        }
    }
}
