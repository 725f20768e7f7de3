/*
 * Controls a challenge screen built around NguiPanel. Opening either the purchase page or the info
 * page marks the screen open in IsVipui, enables the colliders under every object tagged
 * NGUIBlock, pushes NguiPanel as the current selection and shows it. Close hides both pages and
 * the panel, pops the selection and disables those colliders again. SetVipData and the two QR-code
 * setters fill in the shown user details and textures.
 */
using UnityEngine;

using UnityEngine.UI;
public class ChallengeUI : MonoBehaviour {

    public RawImage Qrcode;
    public GameObject Buyui;
    public GameObject Infoui;
    public GameObject NguiPanel;
    public GameObject CommonUi;
    public RawImage Profile;
    public Text UserName;
    public Text ChallengeInfo;
    public GameObject WinTip;
    public RawImage PayBackQrCode;
    GameObject[] _nguiBlock;
    public bool IsVipui;

    public void OpenQRcodePage()
    {
        GetBlock();
        Buyui.SetActive(true);
        CommonUi.SetActive(true);
    }
    public void OpenInfoPage()
    {
        GetBlock();
         Debug.Log("您已参加挑战");
        Infoui.SetActive(true);
    }

    /// <summary>
    /// The tagged objects are collected again on each call, so Close disables the set found by the
    /// most recent open.
    /// </summary>
    void GetBlock()
    {
        IsVipui = true;
        _nguiBlock = GameObject.FindGameObjectsWithTag("NGUIBlock");
        ChangeBlock(true);
        UICamera.PushSelection(NguiPanel);
        NguiPanel.SetActive(true);
    }

    public void TipSuccess()
    {
        WinTip.gameObject.SetActive(true);
        PayBackQrCode.gameObject.SetActive(true);
    }

    public void SetVipData(string desc)
    {
        UserName.text = BrarezaSetting.currUser.data.nickname;
        if(BrarezaSetting.currUser.data.headImage)
        {
            Profile.texture = BrarezaSetting.currUser.data.headImage;
        }
        ChallengeInfo.text = desc;
    }
    public void Close() {
        IsVipui = false;
        Buyui.SetActive(false);
        Infoui.SetActive(false);
        NguiPanel.SetActive(false);
        UICamera.PopSelection();
        ChangeBlock(false);
    }

    void ChangeBlock(bool isEnable)
    {
        if (_nguiBlock == null)
            return;

        foreach (GameObject tempBlock in _nguiBlock)
        {
            tempBlock.GetComponentInChildren<BoxCollider>().enabled = isEnable;
        }
    }
    public void ShowQRcode(Texture texture)
    {
        Qrcode.texture = texture;
    }
    public void ShowPayBackQrcode(Texture texture)
    {
        PayBackQrCode.texture = texture;
    }
}
