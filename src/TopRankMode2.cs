/*
 * Fills one ranking row. GetObject stores a name, a flag code and two power values, Start copies
 * them into the UI texts, and a coroutine downloads the flag image. GetObject must run before
 * Start, because Start reads what it stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopRankMode2 : MonoBehaviour
{
    private int id;

    public Text nameText;

    public Image flagImage;

    public Text[] powerText;

    string userName;
    string flag;

    int[] power = new int[2];

    public void GetObject(int id, string name, string flag, int power1, int power2)
    {
        userName = name;
        power[0] = power1;
        power[1] = power2;
        this.flag = flag;
        // Ids 1 to 3, and any lower id, get a yellow name.
        if (id <= 3)
            nameText.color = Color.yellow;
    }

    private void Start()
    {
        nameText.text = userName.ToString();
        powerText[0].text = power[0].ToString();
        powerText[1].text = power[1].ToString();
        StartCoroutine(SetFlag(flag, flagImage));
    }

    IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        string url = "http://flags.example/Flags/" + countryCode.ToUpper() + ".png";

        WWW www = new WWW(url);

        yield return www;

        if (www.error == null)
        {
            Texture2D sprite = www.texture;

            // The sprite spans the whole downloaded texture with its pivot at the bottom-left
            // corner, and the image is activated only when the download has no error.
            flagImage.sprite = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0, 0));
            flagImage.gameObject.SetActive(true);
        }
        www.Dispose();
    }
}
