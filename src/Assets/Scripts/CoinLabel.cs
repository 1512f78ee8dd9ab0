/*
 * Keeps a count and writes it to the TextMeshProUGUI on its own object: ResetCoins sets it to 0,
 * UpdateCoins adds one.
 */
using UnityEngine;
using TMPro;

public class CoinLabel : MonoBehaviour
{
    private TextMeshProUGUI label;
    private int coins = 0;

    private void Awake()
    {
        label = GetComponent<TextMeshProUGUI>();
    }

    public void ResetCoins()
    {
        coins = 0;
        label.text = coins.ToString();
    }

    public void UpdateCoins()
    {
        coins++;
        label.text = coins.ToString();
    }
}
