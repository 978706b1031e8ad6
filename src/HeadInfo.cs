/*
 * Floating label over a scene object. Start looks up the owner by id in BuildWorld. From then on,
 * Update places the label one unit above the owner each frame and aligns it with the main camera's
 * forward direction. It shows name and info text, up to five life pips, and a mask whose size
 * scales with a radius.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadInfo : UIBase
{
    public int id;
    internal SceneObject owner;

    void Start()
    {
        owner = BuildWorld.GetInstence().GetObjectID(id);
    }


    public void SetHeadInfo(string namestr, string info)
    {
        SetInfo1(namestr);
        SetInfo2(info);
    }
    public void SetInfo1(string str)
    {
        SetMeshText("txt_name", str);
    }
    public void SetInfo2(string str)
    {
        SetMeshText("txt_info", str);
    }

    public void SetLive(int curr)
    {
        // A value of exactly 1 hides every pip.
        if (curr == 1)
        {
            SetActive("hp_1", false);
            SetActive("hp_2", false);
            SetActive("hp_3", false);
            SetActive("hp_4", false);
            SetActive("hp_5", false);
            return;
        }
        SetActive("hp_1", curr > 0);
        SetActive("hp_2", curr > 1);
        SetActive("hp_3", curr > 2);
        SetActive("hp_4", curr > 3);
        SetActive("hp_5", curr > 4);
        // Above five, all five pips show and keep their current positions.
        if (curr > 5)
            return;
        for (int i = 1; i < 6; i++)
        {
            if (i <= curr)
            {
                GameObject _go = GetGameObject("hp_"+i);
                // Visible pips are centred on the label: x = (i-1)*0.5 - (curr-1)*0.25. For curr 3
                // this places the pips at -0.5, 0 and 0.5.
                _go.transform.localPosition = new Vector3((i - 1) * 0.5f - (curr - 1) * 0.25f, 0.62f, 0.13f);
            }
        }
    }

    void Update()
    {
        if (owner != null)
        {
            transform.position = owner.transform.position + Vector3.up;

            if (Camera.main != null)
            {
                transform.forward = Camera.main.transform.forward;
            }
        }
    }



    internal void ShowMask(float r)
    {
        SetActive("mask_item", true);
        SetActive("mask_item_fill", true);
        // The fill is drawn slightly larger than the mask. For r = 5 the mask scales to 1 and the
        // fill to 1.2.
        SetScale("mask_item", 0.2f * r, 0.2f * r, 1);
        SetScale("mask_item_fill", 0.24f * r, 0.24f * r, 1);
    }

    internal void HideMask()
    {
        SetActive("mask_item", false);
        SetActive("mask_item_fill", false);
    }
}
