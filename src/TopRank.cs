/*
 * Fills one leaderboard row. GetObject stores the name, flag code and power, and colors the name
 * yellow for any id of 3 or less. Start then writes the texts and downloads the flag image.
 * GetObject must run before Start, for example in the same frame as instantiation.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class TopRank : MonoBehaviour {
    private int id;
    public Text nameText;
    public Image flagImage;
    public Text powerText;
    private string userName;
    private string flag;
    private int power;

    public void GetObject (int id, string name, string flag, int power)
    {
        userName = name;
        this.power = power;
        this.flag = flag;
        // The id is used only for this check and is not stored.
        if (id <= 3)
        {
            nameText.color = Color.yellow;
        }
    }

    void Start () {
        nameText.text = userName + "";
        powerText.text = power + "";
        StartCoroutine(SetFlag(flag, flagImage));
    }

    private IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        // The country code is upper-cased to form the image file name.
        string url = "http://pvp-server.example/Flags/" + countryCode.ToUpper() + ".png";
        WWW www = new WWW(url);
        yield return www;

        // If the download fails, the flag image is left untouched and its object is not activated.
        if (www.error == null)
        {
            Texture2D sprite = www.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            flagImage.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0.0f, 0.0f));
            flagImage.gameObject.SetActive(true);
        }
        www.Dispose();
    }
}
