/*
 * Shows one line of on-screen text with fades, through the static ins set in Awake. SetText
 * crossfades when a different non-empty line is showing. PlayJoke passes a random jokeString entry
 * to SetText, and Clear fades out and then empties the text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class TextManager : MonoBehaviour {
    public static TextManager ins;
    public Text text;

    public string[] jokeString = new string[] { "好像什么都没有发生", "放这里好像不管用", "这是游戏不实在摸奖", "你玩游戏真菜" };
    public void Awake()
    {
        ins = this;
    }

    public void PlayJoke()
    {
        // Random.Range with ints excludes the maximum, so every index from 0 to Length-1 can be
        // picked.
        SetText(jokeString[Random.Range(0, jokeString.Length)]);
    }
	// Use this for initialization
    public void SetText(string s)
    {
        // Stops any running fade without completing it, so a pending Clear no longer empties the
        // text.
        text.DOKill();
        if (!string.IsNullOrEmpty(text.text) && (!s.Equals(text.text)))
        {
            text.DOFade(0, 0.5f).OnComplete(() => {
                text.text = s;
                text.DOFade(1, 0.5f);
            });
        }
        else
        {
            text.text = s;
            text.DOFade(1, 0.5f);
        }

    }
    public void Clear()
    {
        text.DOFade(0, 0.5f).OnComplete(() => {
            text.text = string.Empty;
           
        });
    }
	// Update is called once per frame
	void Update () {
		
	}
}
