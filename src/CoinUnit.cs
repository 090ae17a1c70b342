using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币显示: shows PlayerData.coin; added coins fly in from where they were earned.
/// </summary>
public class CoinUnit : MonoBehaviour
{
    public Text coinText;
    public Transform coinImage;

    public void SyncCoin()
    {
        coinText.text = PlayerData.coin.ToString();
    }

    public void AddCoin(int count, Vector3 from, float delay)
    {
        PlayerData.coin += count;
        coinImage.DOKill();
        coinImage.gameObject.SetActive(true);
        coinImage.position = from;
        coinImage.DOMove(coinText.transform.position, 0.5f).SetDelay(delay).OnComplete(() =>
        {
            coinImage.gameObject.SetActive(false);
            SyncCoin();
        });
    }
}
