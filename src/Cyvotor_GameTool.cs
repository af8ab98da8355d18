/*
 * Static helpers for game code. TimeString formats a count of seconds as zero-padded clock text,
 * SetLayer assigns a layer to an object and, by default, to its whole hierarchy, and
 * GetGameObjectCamera finds the first camera that renders an object's layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cyvotor_GameTool
{
    #region 计时相关

    //Time Label
    public static string TimeString(int second)
    {
        // Defaults to the full hours:minutes:seconds form.
        return TimeString(second, 3);
    }

    public static string TimeString(int second, int strCount)
    {
        string hour = "00";
        // Each unit is taken from what remains after the larger units are removed. For example,
        // 3725 gives 1 hour, 2 minutes and 5 seconds, which prints as "01:02:05".
        int hourCount = second / 3600;
        if (hourCount != 0)
        {
            // Single digits get a leading zero. Values with two or more digits print as they are,
            // so 125 hours gives "125".
            if (hourCount.ToString().Length == 1)
            {
                hour = "0" + hourCount.ToString();
            }
            else
            {
                hour = hourCount.ToString();
            }
        }

        string min = "00";
        int minCount = (second - (hourCount * 3600)) / 60;
        if (minCount != 0)
        {
            if (minCount.ToString().Length == 1)
            {
                min = "0" + minCount.ToString();
            }
            else
            {
                min = minCount.ToString();
            }
        }

        string sec = "00";
        int secCount = second - hourCount * 3600 - minCount * 60;
        if (secCount != 0)
        {
            if (secCount.ToString().Length == 1)
            {
                sec = "0" + secCount.ToString();
            }
            else
            {
                sec = secCount.ToString();
            }
        }
        // 1 returns only the seconds part and 2 returns minutes:seconds, but the hours are still
        // removed first. Any other count, including 3, gives the full form.
        switch (strCount)
        {
            case 1:
                return sec;
            case 2:
                return min + ":" + sec;
            default:
                return hour + ":" + min + ":" + sec;
        }
    }


    #endregion 计时相关

    #region layer相关函数

    //设置layer
    public static void SetLayer(GameObject go, string layerName)
    {

    }

    //设置layer
    public static void SetLayer(GameObject go, int layerID)
    {
        SetLayer(go, layerID, true);
    }

    public static void SetLayer(GameObject go, int layerID, bool setChildLayer)
    {
        // Unity layers run from 0 to 31, so a higher ID leaves the object unchanged.
        if (layerID > 31)
        {
            return;
        }
        go.layer = layerID;

        if (setChildLayer)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform child = go.transform.GetChild(i);
                // This calls the two-argument overload, which passes true, so every level below
                // the object is also changed.
                SetLayer(child.gameObject, layerID);
            }
        }
    }

    #endregion layer相关函数

    #region 物件查询

    //寻找物体所在Layer的对应Camera
    public static Camera GetGameObjectCamera(GameObject obj)
    {
        // Checks cameras in the order of Camera.allCameras and returns the first whose culling
        // mask has the object's layer bit set. For example, layer 8 matches a mask with bit 8 set.
        // Returns null when no camera matches.
        if (Camera.allCameras.Length > 0)
        {
            for (int i = 0; i < Camera.allCameras.Length; i++)
            {
                Camera thisCamera = Camera.allCameras[i];
                int cullingMask = thisCamera.cullingMask;
                int layer = obj.layer;
                for (int j = 0; j < 32; j++)
                {
                    int r = (cullingMask >> j) & 1;
                    if (r == 1)
                    {
                        if(j == layer)
                        {
                            return thisCamera;
                        }
                    }
                }
            }
        }
        return null;
    }

    #endregion 物件查询
}
